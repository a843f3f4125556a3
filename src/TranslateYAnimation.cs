/*
 * Vertical-only slide: the horizontal target is copied from the element's current offset before
 * starting, so only Y moves.
 */
using UXDivers.Grial;
using System.Threading.Tasks;

namespace draritra
{
    public class TranslateYAnimation : Xamanimation.TranslateToAnimation, ITriggerAction
    {
        public Task Execute()
        {
            return BeginAnimation();
        }

        protected override Task BeginAnimation()
        {

            // Done on every start, so a horizontal offset changed since the last run is kept.
            TranslateX = Target.TranslationX;
            return base.BeginAnimation();
        }
    }
}
