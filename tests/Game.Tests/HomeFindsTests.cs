using System;
using System.Globalization;
using UnityEngine;
using Xunit;

// Home under a device locale whose number format is not English.
public class HomeFindsTests
{
    [Fact]
    public void TheTopBarCountsCoinsGainedUnderALocaleWithDotThousands()
    {
        CultureInfo old = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        try
        {
            GameRun.StartInHome(p => { p.AddCoins(1500); p.SetLastDate(DateTime.UtcNow.AddHours(-30)); p.SetActualReward(0); });
            Assert.Contains("text: Coins: 1.500", GameRun.Do("show"));
            Assert.Contains("text: Coins: 1.550", GameRun.Do("click DailyManager.GiveDailyReward 0", "wait 2", "show"));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            CultureInfo.CurrentCulture = old;
        }
    }
}
