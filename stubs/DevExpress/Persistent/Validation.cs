// Stand-in for DevExpress.Persistent.Validation (outside code, not available here): the validation
// rule attributes business classes carry (plain attributes; applying them is the application's part).
using System;

namespace DevExpress.Persistent.Validation
{
    [Flags]
    public enum DefaultContexts { Save = 1, Delete = 2 }

    public abstract class RuleBaseAttribute : Attribute
    {
        protected RuleBaseAttribute(string id, DefaultContexts targetContexts) { Id = id; TargetContexts = targetContexts; }
        public string Id { get; private set; }
        public DefaultContexts TargetContexts { get; private set; }
        public string CustomMessageTemplate { get; set; }
    }

    /// <summary>The property must have a value.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class RuleRequiredFieldAttribute : RuleBaseAttribute
    {
        public RuleRequiredFieldAttribute(string id, DefaultContexts targetContexts, string messageTemplate) : base(id, targetContexts) { CustomMessageTemplate = messageTemplate; }
    }

    /// <summary>An object fitting the criteria must exist (with InvertResult: must not exist besides this one).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RuleObjectExistsAttribute : RuleBaseAttribute
    {
        public RuleObjectExistsAttribute(string id, DefaultContexts targetContexts, string criteria) : base(id, targetContexts) { Criteria = criteria; }
        public string Criteria { get; private set; }
        public bool InvertResult { get; set; }
    }

    /// <summary>The object must fit the criteria.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RuleCriteriaAttribute : RuleBaseAttribute
    {
        public RuleCriteriaAttribute(string id, DefaultContexts targetContexts, string criteria) : base(id, targetContexts) { Criteria = criteria; }
        public string Criteria { get; private set; }
    }
}
