namespace GeneralClass
{
    /// <summary>
    /// The converter under its Brironex name: the conversions of SwilConvert.
    /// </summary>
    public class BrironexConvert : SwilConvert
    {
    }
}
