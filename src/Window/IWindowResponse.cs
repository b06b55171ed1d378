namespace TeltaNix.Window
{
    // Told which window was answered, by the game code that opens it
    public interface IWindowResponse
    {
        void OnConfirm(int windowId);
        void OnCancel(int windowId);
    }
}
