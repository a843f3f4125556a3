namespace draritra
{
    /// <summary>
    /// Envelope holding a single country under Result; it has no success flag or error list.
    /// </summary>
    public class CountryServiceResponse
    {
        public Country Result { get; set; }
    }
}
