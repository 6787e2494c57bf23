/*
 * Defines a data-contract tree node with an id, title, type, reference flag and tooltip, and nests
 * child nodes of the same type in Children. Only members marked DataMember take part in
 * data-contract serialization, so a DataContract serializer skips ParentId and LevelInTree.
 */
namespace Operator.Infrastructure.Dto
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Json optimized tree node
    /// </summary>
    [DataContract]
    public class JsonOptimizedTreeNode
    {
        #region .ctor

        public JsonOptimizedTreeNode()
        {
            // Children starts as an empty list, so callers can add to it without a null check.
            Children = new List<JsonOptimizedTreeNode>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so Children already exists before the
        /// other fields are assigned.
        /// </summary>
        public JsonOptimizedTreeNode(long id, string title, long typeId, bool isRef, long parentId, int levelInTree) : this()
        {
            Id = id;
            Title = title;
            TypeId = typeId;
            IsRef = isRef;
            ParentId = parentId;
            LevelInTree = levelInTree;
        }

        #endregion .ctor

        /// <summary>
        /// Children collection
        /// </summary>
        [DataMember]
        public IList<JsonOptimizedTreeNode> Children { get; set; }

        /// <summary>
        /// Node Id
        /// </summary>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Node caption
        /// </summary>
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public long TypeId { get; set; }

        [DataMember]
        public bool IsRef { get; set; }

        /// <summary>
        /// Родительский(предок)
        /// </summary>
        public long ParentId { get; set; }

        /// <summary>
        /// Уровень в дереве
        /// </summary>
        public int LevelInTree { get; set; }

        [DataMember]
        public string ToolTip { get; set; }
    }
}
