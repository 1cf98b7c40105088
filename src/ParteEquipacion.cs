// Kit part, compared with the raw part index 0..3 used everywhere else.
public enum ParteEquipacion
{
    CAMISETA = 0,
    PANTALON = 1,
    BOTAS = 2,
    GUANTES = 3
}
