// Stand-in for DevExpress XAF (outside code, not available here): the WinForms modules the
// project's modules require, and namespaces it only imports.
namespace DevExpress.ExpressApp.Win.SystemModule { public sealed class SystemWindowsFormsModule : ModuleBase { } }
namespace DevExpress.ExpressApp.ReportsV2.Win { public sealed class ReportsWindowsFormsModuleV2 : ModuleBase { } }
namespace DevExpress.ExpressApp.TreeListEditors.Win { public sealed class TreeListEditorsWindowsFormsModule : ModuleBase { } }
namespace DevExpress.ExpressApp.Validation.Win { public sealed class ValidationWindowsFormsModule : ModuleBase { } }
namespace DevExpress.Xpo.Helpers { internal static class NamespaceAnchor { } }
namespace DevExpress.Data.Linq { internal static class NamespaceAnchor { } }
