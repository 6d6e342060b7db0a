namespace IntenseTPS
{
    /// <summary>
    /// Throwables held in a SupplyBox.
    /// </summary>
    [System.Serializable]
    public class ThrowableBag
    {
    }
}
