/*
 * Carries a consume category with the power and feeling amounts it adds, all set by the
 * constructor.
 */
using UnityEngine;

public class GameInteractionAddStrengthData {
	public GameConsumeCategory category;
	public int addPowerValue;
	public int addFeelingValue;
	
	public GameInteractionAddStrengthData(GameConsumeCategory pCategory, int pAddPower, int pAddFeeling) {
		category = pCategory;
		addPowerValue = pAddPower;
		addFeelingValue = pAddFeeling;
	}
}
