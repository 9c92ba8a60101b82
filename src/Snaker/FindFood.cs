/*
 * Behavior Designer conditional that scans the item pool's in-use objects for the one tagged
 * targetTag that is nearest to moveTrans. It stores that object in the shared target and succeeds,
 * and it keeps running while no such item exists.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Snaker
{
    [TaskCategory("Snaker")]
    [TaskDescription("找出距离自己最近的食物")]
    public class FindFood : Conditional
    {
        public SharedTransform target;
        public SharedTransform moveTrans;

        public string targetTag;

        public override void OnAwake()
        {
            base.OnAwake();
        }

        public override TaskStatus OnUpdate()
        {
            target.Value = FindOneFood();
            if(target.Value != null)
            {
                return TaskStatus.Success;
            }

            // Running rather than Failure keeps the tree on this task until a matching item
            // appears; target is null meanwhile.
            return TaskStatus.Running;
        }

        Transform FindOneFood()
        {
            Transform curClosest = null;
            // Starts at infinity so the first item always wins; an empty list returns null.
            float curMinDist = Mathf.Infinity;

            //先找类型是食物的对象
            var foodList = Singleton<GameController>.Instance.itemSpawner.itemPool.UsingList.FindAll(obj=>obj.tag == targetTag);
            foreach(var food in foodList)
            {
                // Vector2.Distance drops z, so only XY distance counts.
                float dis = Vector2.Distance(moveTrans.Value.position, food.transform.position);
                // Strict less-than keeps the first of equally near items.
                if(dis < curMinDist)
                {
                    curMinDist = dis;
                    curClosest = food.transform;
                }
            }

            return curClosest;
        }
    }
}
