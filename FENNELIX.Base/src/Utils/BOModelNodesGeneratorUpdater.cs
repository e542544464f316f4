/*
 * After XAF generates the BO model class nodes, copies the Criteria of each member's
 * PickListAttribute into that member node's DataSourceCriteria, for every class and every member,
 * inherited ones included.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Model.NodeGenerators;

namespace FENNELIX.Base.Utils {
	public class BOModelNodesGeneratorUpdater : ModelNodesGeneratorUpdater<ModelBOModelClassNodesGenerator> {
		public override void UpdateNode(ModelNode node) {
			foreach (IModelClass cls in (IModelBOModel)node) {
				foreach (IModelMember member in cls.AllMembers) {
                    // Resolves the member by name through the class's own type info, so inherited
                    // members are found on the derived class as well.
                    FENNELIX.Base.Helpers.PickListAttribute pickList = cls.TypeInfo.FindMember(member.Name).FindAttribute<FENNELIX.Base.Helpers.PickListAttribute>();
                    if (pickList != null) member.SetValue<string>("DataSourceCriteria", pickList.Criteria);
				}
			}
		}
	}
}
