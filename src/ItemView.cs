namespace draritra
{
    /// <summary>
    /// A product known only by its id (an order line); the details page loads the rest.
    /// </summary>
    public class ItemView
    {
        public int Id { get; set; }
    }
}
