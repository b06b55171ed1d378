namespace TeltaNix.Utils
{
    // Receives what FileReader has read, or that the read failed
    public interface IFileReadResponse
    {
        void OnFileRead(string text);
        void OnFileRead(byte[] bytes);
        void OnFileReadFailed(string filePath);
    }
}
