namespace IntenseTPS
{
    /// <summary>
    /// Ammunition held in a SupplyBox.
    /// </summary>
    [System.Serializable]
    public class AmmoBag
    {
    }
}
