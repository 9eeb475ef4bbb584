namespace SystemClass
{
    /// <summary>
    /// SQL helpers of the program; the forms import it (using static) but call nothing of it.
    /// </summary>
    public static class clsSQL
    {
    }
}
