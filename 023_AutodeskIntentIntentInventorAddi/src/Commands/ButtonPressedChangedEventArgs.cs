/*
 * Carries a button's new pressed state as event data; the constructor sets it and the settable
 * ButtonPressed property exposes it.
 */
using System;

namespace Autodesk.Intent.IntentInventor.Addin.Commands
{
    public class ButtonPressedChangedEventArgs : EventArgs 
    {
        public ButtonPressedChangedEventArgs(bool pressed)
        {
            buttonPressed = pressed;
        }
        bool buttonPressed;
        public bool ButtonPressed
        {
            get { return buttonPressed;}
            set { buttonPressed = value;}
        }
    }
}
