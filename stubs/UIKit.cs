/*
 * Stands in for iOS's UIKit, which only an iOS device has: a controller owns a view whose
 * NextResponder leads back to it, and nothing is drawn.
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
