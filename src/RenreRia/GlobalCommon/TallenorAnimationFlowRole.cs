/*
 * Wraps a role GameObject together with its root bone transform and its Animation component, both
 * looked up once in the constructor.
 */
using Boomlagoon.JSON;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	public class TallenorAnimationFlowRole
	{
		private GameObject mRoleObj;
		private Transform mRoleBone;
		
		#region Constructions

		public TallenorAnimationFlowRole(GameObject pRoleObj, string pRootBoneName)
		{
			mRoleObj = pRoleObj;

			mRoleBone = null;
			// Only direct children are searched, and the first name match wins; a bone nested
			// deeper is not found, and RoleBone stays null.
			foreach (Transform trans in mRoleObj.transform)
			{
				if (trans.name == pRootBoneName)
				{
					mRoleBone = trans;
					break;
				}
			}

			// Null when the object has no Animation component.
			mRoleAnim = mRoleObj.GetComponent<Animation>();
		}

		#endregion Impllementation
		
		#region Properties
		
		public GameObject RoleObject
		{
			get
			{
				return mRoleObj;
			}
		}

		public Transform RoleBone
		{
			get
			{
				return mRoleBone;
			}
		}

		private Animation mRoleAnim;
		public Animation RoleAnimation
		{
			get
			{
				return mRoleAnim;
			}
		}

		#endregion Properties
	}
}
