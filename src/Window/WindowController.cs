using TeltaNix.UI;

namespace TeltaNix.Window
{
    // A window opens and closes like any page; its buttons close it and tell the responder
    public class WindowController : AnimatePage
    {
        protected int windowId;
        protected IWindowResponse responser;

        public void Initialize(int windowId, IWindowResponse responser)
        {
            this.windowId = windowId;
            this.responser = responser;
        }

        // Confirm button
        public void OnConfirm()
        {
            Close(true);
            if (responser != null)
            {
                responser.OnConfirm(windowId);
            }
        }

        // Cancel button
        public void OnCancel()
        {
            Close(true);
            if (responser != null)
            {
                responser.OnCancel(windowId);
            }
        }
    }
}
