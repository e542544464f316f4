/*
 * Provides a criteria function named LoggedInUserName that evaluates to the current security
 * user's name as a string. Registration happens in the static constructor, and the empty Register
 * method exists so that calling it forces that constructor to run. Registration is skipped if a
 * function of that name already exists, and any exception raised during it is ignored.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;

namespace FENNELIX.Base.Utils {
    public class LoggedInUserNameOperator : ICustomFunctionOperator {
        static LoggedInUserNameOperator() {
            try {
                if (CriteriaOperator.GetCustomFunction("LoggedInUserName") == null) {
                    CriteriaOperator.RegisterCustomFunction(new LoggedInUserNameOperator());
                }
            }
            catch { }
        }
        public static void Register() { }
        #region ICustomFunctionOperator Members
        public string Name {
            get { return "LoggedInUserName"; }
        }
        public object Evaluate(params object[] operands) {
            // Operands are ignored; the name is read at evaluation time, so the result follows
            // whoever is logged in at that moment.
            return SecuritySystem.CurrentUserName;
        }
        public Type ResultType(params Type[] operands) {
            return typeof(string);
        }
        #endregion
    }
}
