// What a bag slot holds. EQUIPACION_* must stay 7..10: CartaItemTienda shows bonuses for exactly
// those values. POWERUP is only a roll result; AbrirBolsa turns it into one of the last four.
public enum TipoItem
{
    MONEDAS_BRONCE,
    MONEDAS_PLATA,
    MONEDAS_ORO,
    MONEDAS_LEGENDARIO,
    BILLETES_ORO,
    BILLETES_LEGENDARIO,
    POWERUP,
    EQUIPACION_BRONCE,
    EQUIPACION_PLATA,
    EQUIPACION_ORO,
    EQUIPACION_LEGENDARIO,
    PREMO,
    QUESITO,
    PORDOS,
    ESCARCHA
}
