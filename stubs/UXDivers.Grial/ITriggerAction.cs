// Stand-in for the UXDivers.Grial UI kit: an action a trigger runs, such as an animation.
using System.Threading.Tasks;

namespace UXDivers.Grial
{
    /// <summary>An action run by a trigger; the task ends when the action has finished.</summary>
    public interface ITriggerAction
    {
        Task Execute();
    }
}
