// Stand-in for DevExpress XAF validation (outside code, not available here): checks an object against
// the rule attributes of its class for a context ("Save", "Delete") and reports the broken ones.
using System;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;

namespace DevExpress.Persistent.Validation
{
    /// <summary>Thrown when rules are broken; the message lists their messages.</summary>
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }
    }

    public static class Validator
    {
        public static RuleSet RuleSet { get; } = new RuleSet();
    }

    public class RuleSet
    {
        public void Validate(IObjectSpace objectSpace, object target, string contextId) { Validate(objectSpace, target, (DefaultContexts)Enum.Parse(typeof(DefaultContexts), contextId)); }

        /// <summary>
        /// Required fields must have a value (not null, blank or DateTime.MinValue); RuleCriteria's criteria
        /// must fit the object; RuleObjectExists needs another object fitting its criteria (InvertResult: none).
        /// </summary>
        public void Validate(IObjectSpace objectSpace, object target, DefaultContexts context)
        {
            var type = target.GetType();
            var broken = type.GetProperties()
                .SelectMany(p => p.GetCustomAttributes<RuleRequiredFieldAttribute>(true).Where(r => (r.TargetContexts & context) != 0 && IsEmpty(p.GetValue(target, null))))
                .Cast<RuleBaseAttribute>()
                .Concat(type.GetCustomAttributes<RuleCriteriaAttribute>(true).Where(r => (r.TargetContexts & context) != 0 && !CriteriaOperator.Fit(CriteriaOperator.Parse(r.Criteria), target)))
                .Concat(type.GetCustomAttributes<RuleObjectExistsAttribute>(true).Where(r => (r.TargetContexts & context) != 0
                    && objectSpace.GetObjects(type, CriteriaOperator.Parse(r.Criteria)).Cast<object>().Any(o => o != target) == r.InvertResult))
                .Select(r => r.CustomMessageTemplate ?? r.Id).ToList();
            if (broken.Count > 0) throw new ValidationException(string.Join(Environment.NewLine, broken));
        }

        static bool IsEmpty(object value)
        {
            return value == null || (value is string && string.IsNullOrWhiteSpace((string)value)) || (value is DateTime && (DateTime)value == DateTime.MinValue);
        }
    }
}

namespace DevExpress.ExpressApp.Validation
{
    using DevExpress.ExpressApp.Xpo;
    using DevExpress.Persistent.Validation;

    /// <summary>Checks the Save rules of the changed (not deleted) objects before a window's object space commits.</summary>
    public class PersistenceValidationController : ViewController
    {
        IObjectSpace os;
        protected override void OnActivated()
        {
            base.OnActivated();
            if (!(Frame is Window) || ObjectSpace == null) return;
            os = ObjectSpace;
            os.Committing += Validate;
        }
        protected override void OnDeactivated()
        {
            if (os != null) os.Committing -= Validate;
            os = null;
            base.OnDeactivated();
        }
        void Validate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var session = (os as XPObjectSpace)?.Session;
            var current = View is DetailView && View.CurrentObject != null ? new[] { View.CurrentObject } : new object[0];
            foreach (var o in os.ModifiedObjects.Cast<object>().Concat(current).Distinct().Where(o => session == null || !session.IsObjectToDelete(o)).ToList())
                Validator.RuleSet.Validate(os, o, DefaultContexts.Save);
        }
    }
}
