/*
 * Declares tip pop-ups shown as a title and text with an action, or as a title with a view.
 */
using System;

namespace Lorrolor.Core
{
    public interface IMessageTipsManager
    {
        void ShowTips(string title, string content, Action action);

        void ShowTips(string title, Object view);

        Action GetEventAction(int eventType, string redirectId, string eventParam);
    }
}
