// Stand-in for Xamanimation: a heartbeat, scaling the target up and back to its resting size within Duration.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamanimation
{
    public class HeartAnimation : AnimationBase
    {
        const double PeakFactor = 1.3;

        int running;
        double restScale;

        protected override async Task BeginAnimation()
        {
            var target = Target;
            // A beat started while one is playing grows from the resting size, not from the half-grown one.
            if (running == 0)
                restScale = target.Scale;
            running++;
            try
            {
                var total = DurationInMilliseconds;
                var up = total / 2;
                await target.ScaleTo(restScale * PeakFactor, up, Easing.CubicOut);
                await target.ScaleTo(restScale, total - up, Easing.CubicIn);
            }
            finally
            {
                running--;
            }
        }
    }
}
