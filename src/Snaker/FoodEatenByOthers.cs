/*
 * Conditional that succeeds only when the shared target's Item has an eatenBy set to something
 * other than moveTrans.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Snaker
{
    [TaskCategory("Snaker")]
    [TaskDescription("目标食物是否已经被别人吃了")]
    public class FoodEatenByOthers : Conditional
    {
        public SharedTransform target;
        public SharedTransform moveTrans;

        public override TaskStatus OnUpdate()
        {
            // A null target, a missing Item, an unset eatenBy or an eatenBy equal to moveTrans all
            // give Failure.
            if(target.Value != null && target.Value.GetComponent<Item>() != null
                && target.Value.GetComponent<Item>().eatenBy != null && target.Value.GetComponent<Item>().eatenBy != moveTrans.Value)
            {
                return TaskStatus.Success;
            }

			return TaskStatus.Failure;
        }
    }
}
