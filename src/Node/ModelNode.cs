/*
 * Reads the ModelInfo held by neighbouring nodes in the doubly linked chain inherited from
 * NodeBase. It can return the predecessor, the immediate successor's model, every successor pair
 * in order, or every predecessor's model back to the head.
 */
using UnityEngine;

namespace Node
{
    using System.Collections.Generic;

    public class ModelNode : NodeBase
    {
        public ModelInfo _model;
        public ModelNode GetPre()
        {
            if (_Pre != null)
            {
                System.Type type = _Pre.GetType();
                // The type must match exactly, so a predecessor whose runtime type is a subclass
                // of ModelNode also yields null.
                if (type != typeof(ModelNode))
                {
                    return null;
                }
                return (ModelNode)_Pre;
            }
            return null;
        }

        /// <summary>
        /// Calls act once per link as (node, successor), so a chain of three nodes starting here
        /// gives two calls.
        /// </summary>
        public void GetNextModels(System.Action<ModelNode, ModelNode> act)
        {
            ModelNode modelNode = this;
            while (modelNode._Next != null)
            {
                act(modelNode, (ModelNode)modelNode._Next);
                modelNode = (ModelNode)modelNode._Next;
            }
        }

        public ModelInfo GetNextModel()
        {
            ModelNode modelNode = this;
            if (modelNode._Next != null)
            {
                modelNode = (ModelNode)modelNode._Next;
                return modelNode._model;
            }
            return null;
        }

        /// <summary>
        /// Models are gathered from the nearest predecessor back to the head. The calling node's
        /// own model is left out, so a head node returns an empty list.
        /// </summary>
        public List<ModelInfo> GetBaseModels()
        {
            List<ModelInfo> list = new List<ModelInfo>();
            ModelNode modelNode = this;
            while (modelNode._Pre != null)
            {
                modelNode = (ModelNode)modelNode._Pre;
                list.Add(modelNode._model);
            }
            return list;
        }
    }
}
