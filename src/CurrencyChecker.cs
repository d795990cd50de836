/*
 * Checks affordability. For hearts and tickets it compares the cost with
 * CurrencyButtonGroupController's local counters when that controller exists, so units recovered
 * or spent locally count. Every other case goes to UserProfileManager.HasEnoughCurrency.
 */
using UnityEngine;
using GameMechanics.GUI.Popups;

public static class CurrencyChecker
{
	public static bool UserHasEnoughCurrency(Currency costCurrency, int cost)
	{
		if (DisposableSingleton<CurrencyButtonGroupController>.instance != null)
		{
	        if (costCurrency == Currency.HEART)
	        {
				return DisposableSingleton<CurrencyButtonGroupController>.instance.heartAmount >= cost;
	        }
	        else if (costCurrency == Currency.TICKET)
	        {
	            return DisposableSingleton<CurrencyButtonGroupController>.instance.ticketAmount >= cost;
			}	
		}

        return Singleton<UserProfileManager>.instance.HasEnoughCurrency(costCurrency, cost);
    }
}
