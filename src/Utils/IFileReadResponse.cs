namespace TeltaNix.Utils
{
    // Receives what FileReader has read
    public interface IFileReadResponse
    {
        void OnFileRead(string text);
        void OnFileRead(byte[] bytes);
    }
}
