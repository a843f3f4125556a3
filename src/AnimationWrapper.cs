/*
 * Groups several Xamanimation animations into one trigger action: Execute starts every animation
 * in the Animations collection together and returns a task that finishes once all of them have
 * finished.
 */
using Xamanimation;
using System.Collections.ObjectModel;
using UXDivers.Grial;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace draritra
{
    [ContentProperty(nameof(Animations))]
    public class AnimationWrapper : ITriggerAction
    {
        public AnimationWrapper()
        {
            Animations = new Collection<Xamanimation.AnimationBase>();
        }

        public Collection<AnimationBase> Animations { get; set; }

        public Task Execute()
        {
            // An empty collection gives an already completed task, since nothing is started.
            return Task.WhenAll(Animations.Select(x => x.Begin()));
        }
    }
}
