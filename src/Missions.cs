using System;
using UnityEngine;

// One daily mission: count something up to a goal, then claim a reward.
[Serializable]
public class Missions
{
    [SerializeField] private MISSIONS_TYPE _tipo;
    [SerializeField] private int _numeroActual;
    [SerializeField] private int _numeroTotal;
    [SerializeField] private REWARD_TYPE _tipoRecompensa;
    [SerializeField] private int _cantidad;
    // Which power-up a POWER_UP reward gives (Inventory order, 0..3).
    [SerializeField] private int _powerUp;

    // (amount, where the reward effect starts)
    public static Action<int, Vector3> onCoinGain;
    public static Action onEnergyGain;
    // (power-up, amount, where the reward effect starts)
    public static Action<int, int, Vector3> onPowerUpGain;

    /// <summary>
    /// A random mission. Goals and rewards are plain values chosen for the game.
    /// </summary>
    public Missions()
    {
        int types = Enum.GetValues(typeof(MISSIONS_TYPE)).Length;
        Set((MISSIONS_TYPE)UnityEngine.Random.Range(0, types));
    }

    // A random mission of a type other than the given one (for swaps).
    public Missions(MISSIONS_TYPE notThis)
    {
        int types = Enum.GetValues(typeof(MISSIONS_TYPE)).Length;
        Set((MISSIONS_TYPE)(((int)notThis + UnityEngine.Random.Range(1, types)) % types));
    }

    private void Set(MISSIONS_TYPE tipo)
    {
        _tipo = tipo;
        _numeroActual = 0;
        switch (tipo)
        {
            case MISSIONS_TYPE.SAVES:
                _numeroTotal = 5 * UnityEngine.Random.Range(3, 7);   // 15..30 saves
                break;
            case MISSIONS_TYPE.STARS:
                _numeroTotal = UnityEngine.Random.Range(3, 7);       // 3..6 stars
                break;
            default:
                _numeroTotal = UnityEngine.Random.Range(1, 3);       // 1..2 bags
                break;
        }

        _tipoRecompensa = (REWARD_TYPE)UnityEngine.Random.Range(0, Enum.GetValues(typeof(REWARD_TYPE)).Length);
        _powerUp = UnityEngine.Random.Range(0, 4);
        switch (_tipoRecompensa)
        {
            case REWARD_TYPE.COINS:
                _cantidad = 50 * UnityEngine.Random.Range(2, 7);     // 100..300 coins
                break;
            case REWARD_TYPE.ENERGY:
                _cantidad = 2;
                break;
            default:
                _cantidad = 1;
                break;
        }
    }

    public MISSIONS_TYPE GetTipo() { return _tipo; }
    public int GetNumeroActual() { return _numeroActual; }
    public int GetNumeroTotal() { return _numeroTotal; }
    public REWARD_TYPE GetTipoRecompensa() { return _tipoRecompensa; }
    public int GetCantidad() { return _cantidad; }

    public bool IsCompleted()
    {
        return _numeroActual >= _numeroTotal;
    }

    // Counts what this mission's type names; stops at the goal.
    internal void Advance(MISSIONS_TYPE tipo, int quantity)
    {
        if (tipo == _tipo)
            _numeroActual = Math.Min(_numeroTotal, _numeroActual + quantity);
    }

    // Pays the reward to the current player and tells the top and side bars.
    internal void GiveReward(Vector3 position)
    {
        PlayerData player = GameManager.Instance.player;
        switch (_tipoRecompensa)
        {
            case REWARD_TYPE.COINS:
                player.AddCoins(_cantidad);
                onCoinGain?.Invoke(_cantidad, position);
                break;
            case REWARD_TYPE.ENERGY:
                player.GetEnergy().RechargeEnergyAboveLimits(_cantidad);
                onEnergyGain?.Invoke();
                break;
            default:
                player.GetInventory().AddPowerUp(_powerUp, _cantidad);
                onPowerUpGain?.Invoke(_powerUp, _cantidad, position);
                break;
        }
    }

    public override string ToString()
    {
        return _tipo + " " + _numeroActual + "/" + _numeroTotal + " -> " + _cantidad + " " + _tipoRecompensa;
    }
}
