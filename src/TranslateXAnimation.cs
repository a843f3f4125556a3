/*
 * Horizontal-only slide: the vertical target is copied from the element's current offset before
 * starting, so only X moves.
 */
using UXDivers.Grial;
using System.Threading.Tasks;

namespace draritra
{
    public class TranslateXAnimation : Xamanimation.TranslateToAnimation, ITriggerAction
    {
        public Task Execute()
        {
            return BeginAnimation();
        }

        protected override Task BeginAnimation()
        {
         
            // Done on every start, so a vertical offset changed since the last run is kept.
            TranslateY = Target.TranslationY;
            return base.BeginAnimation();
        }
    }
}
