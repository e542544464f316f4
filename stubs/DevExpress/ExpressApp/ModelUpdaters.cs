// Stand-in for DevExpress XAF (outside code, not available here): the modules' updaters of generated model parts.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Model.NodeGenerators;

namespace DevExpress.ExpressApp.Model.Core
{
    /// <summary>The updaters the modules register; each runs on the part its generator made, once that part is made.</summary>
    public class ModelNodesGeneratorUpdaters
    {
        readonly List<object> updaters = new List<object>();
        public void Add(object updater) { updaters.Add(updater); }

        internal static ModelNodesGeneratorUpdaters Collect(IEnumerable<ModuleBase> modules)
        {
            var all = new ModelNodesGeneratorUpdaters();
            foreach (var m in modules) m.AddGeneratorUpdaters(all);
            return all;
        }

        /// <summary>Runs the updaters registered for the generator of the node's part (the BOModel's class nodes).</summary>
        internal void Update(ModelNode node)
        {
            if (!(node is IModelBOModel)) return;
            foreach (var u in updaters.OfType<ModelNodesGeneratorUpdater<ModelBOModelClassNodesGenerator>>()) u.UpdateNode(node);
        }
    }
}

namespace DevExpress.ExpressApp
{
    public partial class ModuleBase
    {
        public virtual void AddGeneratorUpdaters(ModelNodesGeneratorUpdaters updaters) { }
    }
}
