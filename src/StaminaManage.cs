/*
 * Keeps stamina in one static counter shared by every instance, and SetStamina adds or subtracts
 * num.
 */
using UnityEngine;

public class StaminaManage : MonoBehaviour
{

	public static int stamina;
	
	public int GetStamina()
	{
		return 1;
	}
	
	public void SetStamina(bool isAdd,int num)
	{
		if(isAdd)
		{
			stamina += num;
		}
		else
		{
			stamina -= num;
		}

	}

    public void UpdateStamina()
    {

    }
}
