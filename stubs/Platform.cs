/*
 * Stands in for iOS: the Xamarin.Forms iOS platform's renderer, and the attribute that exports it.
 */
using System;
using UIKit;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type viewType, Type rendererType)
        {
            ViewType = viewType;
            RendererType = rendererType;
        }

        public Type ViewType { get; }
        public Type RendererType { get; }
    }
}

namespace Xamarin.Forms.Platform.iOS
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public TElement OldElement { get; internal set; }
        public TElement NewElement { get; internal set; }
    }

    public class ViewRenderer<TView, TNativeView> : UIView where TView : View where TNativeView : UIView
    {
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        /// <summary>
        /// Here SetElement only swaps the element and calls OnElementChanged; Xamarin.Forms also
        /// forwards the element's property changes to OnElementPropertyChanged, which this class
        /// lacks.
        /// </summary>
        public void SetElement(TView element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TView> { OldElement = oldElement, NewElement = element });
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }
}
