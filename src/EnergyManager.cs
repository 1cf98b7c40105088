using System;

// Energy points spent to play a level. Below the maximum one point comes back every
// MinutesPerPoint, counted from a stored reference time on the same clock as the daily rewards
// (GlobalDateTime), so the recharge goes on while the game is closed.
public class EnergyManager
{
    // Plain values chosen for the game: 5 points, one point every 20 minutes.
    private const int DefaultMaxEnergy = 5;
    private const int MinutesPerPoint = 20;

    private int _energy;
    private int _maxEnergy;
    // Start of the point being recharged; only meaningful while energy is below the maximum.
    private DateTime _rechargeStart;

    // (quantity, seconds until the next point)
    public static Action<int, int> onEnergyGain, onEnergySpent;

    public EnergyManager()
    {
        _energy = _maxEnergy = DefaultMaxEnergy;
        _rechargeStart = new DateTime(0);
    }

    internal EnergyManager(int energy, int maxEnergy, DateTime rechargeStart)
    {
        _energy = energy;
        _maxEnergy = maxEnergy;
        _rechargeStart = rechargeStart;
    }

    public int GetEnergy()
    {
        Recharge();
        return _energy;
    }

    public int GetMaxEnergy() { return _maxEnergy; }

    internal DateTime GetRechargeStart() { return _rechargeStart; }

    public bool IsRecharging()
    {
        Recharge();
        return _energy < _maxEnergy;
    }

    /// <summary>
    /// Gives the points earned since the reference time and tells the listeners.
    /// </summary>
    public void CheckForRecharges()
    {
        int gained = Recharge();
        if (gained > 0)
            onEnergyGain?.Invoke(gained, SecondsToNextPoint());
    }

    public void WasteEnergyPoint(int quantity)
    {
        // Falling below the maximum starts the clock for the first point.
        if (!IsRecharging())
            _rechargeStart = Now();
        _energy -= quantity;
        onEnergySpent?.Invoke(quantity, SecondsToNextPoint());
    }

    public void SetEnergy(int energy)
    {
        SetEnergy(energy, _maxEnergy);
    }

    public void SetEnergy(int energy, int maxEnergy)
    {
        bool wasRecharging = IsRecharging();
        int gained = energy - _energy;
        _energy = energy;
        _maxEnergy = maxEnergy;
        if (!wasRecharging && _energy < _maxEnergy)
            _rechargeStart = Now();
        if (gained > 0)
            onEnergyGain?.Invoke(gained, SecondsToNextPoint());
    }

    /// <summary>
    /// Adds points from purchases and ads, even past the maximum.
    /// </summary>
    public void RechargeEnergyAboveLimits(int quantity)
    {
        Recharge();
        _energy += quantity;
        onEnergyGain?.Invoke(quantity, SecondsToNextPoint());
    }

    public TimeSpan GetTimeToFullCharge()
    {
        if (!IsRecharging())
            return TimeSpan.Zero;
        return _rechargeStart.AddMinutes(MinutesPerPoint * (_maxEnergy - _energy)) - Now();
    }

    // The top bar count.
    public string AString()
    {
        return GetEnergy().ToString();
    }

    // The info panel text: time to the next point, or dashes when full.
    public override string ToString()
    {
        if (!IsRecharging())
            return "--:--:--";
        string time;
        Utils.SecondsToHHMMSS(SecondsToNextPoint(), out time);
        return time;
    }

    // Adds one point per whole period since the reference time, up to the maximum, and moves the
    // reference on by the periods used. Returns the points added.
    private int Recharge()
    {
        if (_energy >= _maxEnergy)
            return 0;
        int points = (int)((Now() - _rechargeStart).TotalMinutes / MinutesPerPoint);
        if (points <= 0)
            return 0;
        points = Math.Min(points, _maxEnergy - _energy);
        _energy += points;
        _rechargeStart = _rechargeStart.AddMinutes(MinutesPerPoint * points);
        return points;
    }

    private int SecondsToNextPoint()
    {
        if (_energy >= _maxEnergy)
            return 0;
        return Math.Max(0, (int)(_rechargeStart.AddMinutes(MinutesPerPoint) - Now()).TotalSeconds);
    }

    private static DateTime Now()
    {
        return GlobalDateTime.GetOnlineDateTime();
    }
}
