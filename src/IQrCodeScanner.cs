using System.Threading.Tasks;

namespace draritra
{
    /// <summary>
    /// Platform service that scans a QR code with the camera; each platform registers its own with
    /// DependencyService. Gives null when the user closes the scanner without a code.
    /// </summary>
    public interface IQrCodeScanner
    {
        Task<string> ScanAsync();
    }
}
