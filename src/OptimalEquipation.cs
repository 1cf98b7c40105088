// Best owned outfit for one kit part. A struct: UnlockedEquipation fills the array slots in place.
public struct OptimalEquipation
{
    public string name;
    // 0 Bronce .. 3 Legendario
    public int tier;
    // Outfit index inside its tier
    public int bonif;
}
