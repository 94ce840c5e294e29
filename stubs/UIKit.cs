/*
 * Stands in for iOS: UIKit's controller, whose view's NextResponder leads back to it.
 */
using Foundation;

namespace UIKit
{
    public class UIResponder : NSObject
    {
        public UIResponder NextResponder { get; internal set; }
    }

    public class UIView : UIResponder
    {
    }

    public class UIViewController : UIResponder
    {
        public UIViewController()
        {
            View = new UIView { NextResponder = this };
        }

        public UIView View { get; }
        public bool WantsFullScreenLayout { get; set; }
    }
}
