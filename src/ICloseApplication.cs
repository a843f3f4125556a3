namespace draritra
{
    /// <summary>
    /// Platform service that closes the app; each platform registers its own with DependencyService.
    /// </summary>
    public interface ICloseApplication
    {
        void CloseApp();
    }
}
