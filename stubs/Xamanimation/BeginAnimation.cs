// Stand-in for Xamanimation: a trigger action that starts its Animation, aimed at the triggering element when no Target is set.
using Xamarin.Forms;

namespace Xamanimation
{
    public class BeginAnimation : TriggerAction<VisualElement>
    {
        public AnimationBase Animation { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            var animation = Animation;
            if (animation == null)
                return;
            if (animation.Target == null)
                animation.Target = sender;
            // Not awaited: a trigger cannot wait, and a failed animation must not take the page down.
            _ = animation.Begin();
        }
    }
}
