// Stand-in for the Behavior Designer plug-in (BehaviorDesigner.Runtime, BehaviorDesigner.Runtime.Tasks):
// the task base with its status and shared variables, the types Snaker's two conditional tasks use.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name;
        public abstract object GetValue();
    }
    public class SharedVariable<T> : SharedVariable
    {
        public T Value;
        public override object GetValue() => Value;
    }
    [Serializable] public class SharedTransform : SharedVariable<Transform> { public static implicit operator SharedTransform(Transform v) => new SharedTransform { Value = v }; }
    [Serializable] public class SharedGameObject : SharedVariable<GameObject> { public static implicit operator SharedGameObject(GameObject v) => new SharedGameObject { Value = v }; }
    [Serializable] public class SharedFloat : SharedVariable<float> { public static implicit operator SharedFloat(float v) => new SharedFloat { Value = v }; }
    [Serializable] public class SharedInt : SharedVariable<int> { public static implicit operator SharedInt(int v) => new SharedInt { Value = v }; }
    [Serializable] public class SharedBool : SharedVariable<bool> { public static implicit operator SharedBool(bool v) => new SharedBool { Value = v }; }
    [Serializable] public class SharedVector3 : SharedVariable<Vector3> { public static implicit operator SharedVector3(Vector3 v) => new SharedVector3 { Value = v }; }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    /// <summary>
    /// The category and description strings are dropped here, while Behavior Designer's attributes
    /// keep them for its editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public class TaskCategoryAttribute : Attribute { public TaskCategoryAttribute(string category) { } }
    [AttributeUsage(AttributeTargets.Class)] public class TaskDescriptionAttribute : Attribute { public TaskDescriptionAttribute(string description) { } }

    /// <summary>A behaviour tree task: the tree calls OnAwake once and OnUpdate each tick.</summary>
    public abstract class Task
    {
        public GameObject gameObject;
        public Transform transform;
        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }
    }
    public abstract class Conditional : Task { }
}
