// Stand-in for Xamarin.Forms.Platform.Android's ExportRendererAttribute (namespace Xamarin.Forms, as in the platform assembly).
using System;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target)
            : base(handler, target)
        {
            Handler = handler;
            Target = target;
        }

        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals)
            : base(handler, target, supportedVisuals)
        {
            Handler = handler;
            Target = target;
        }

        /// <summary>
        /// Public copies of both types; the real attribute exposes them only through
        /// HandlerAttribute's internal HandlerType and TargetType.
        /// </summary>
        public Type Handler { get; }

        public Type Target { get; }
    }
}
