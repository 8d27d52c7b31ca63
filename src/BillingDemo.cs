/*
 * On each click, reads the text of the first child InputField and branches on the button number 0
 * to 12; every case is empty.
 */
using UnityEngine;
using UnityEngine.UI;


public class BillingDemo : MonoBehaviour {

	public BillingDemo()
	{
	}

	public void onClick(int mNum)
	{
		string gameOBJname = GetComponentInChildren<InputField>().text;


		switch(mNum)
		{
			case 0:
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				break;
			case 6:
				break;
			case 7:
				break;
			case 8:
				break;
			case 9:
				break;
			case 10:
				break;
			case 11:
				break;
			case 12:
				break;
		}




	}

	
	
}
