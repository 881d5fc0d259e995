using System.Collections.Generic;
using System.Linq;

namespace Selberix.GISTools.Generators.Validator.CircularReferenceValidator.TreeModel
{
    /// <summary>
    /// A node of the reference tree: a type, reached from its parent through a named reference
    /// (an attribute). Adding a type that is already on the path from the root throws.
    /// </summary>
    public class Node
    {
        private readonly NodeIdentifier _identifier;
        private readonly Node _parent;
        private readonly string _referencePointer;

        public Node(NodeIdentifier identifier) : this(identifier, null, null)
        {
        }

        private Node(NodeIdentifier identifier, Node parent, string referencePointer)
        {
            _identifier = identifier;
            _parent = parent;
            _referencePointer = referencePointer;
        }

        /// <exception cref="CircularReferenceException">identifier is this node or one of its
        /// ancestors; ReferenceCircle holds the references from that node back to itself.</exception>
        public Node AddChild(NodeIdentifier identifier, string referencePointer)
        {
            var child = new Node(identifier, this, referencePointer);
            var referenceCircle = new List<Reference>();
            for (var node = child; node._parent != null; node = node._parent)
            {
                referenceCircle.Insert(0, new Reference(node._parent._identifier.ToString(), node._referencePointer, node._identifier.ToString()));
                if (node._parent._identifier.IsSameIdentifier(identifier))
                {
                    var message = string.Join(" -> ", referenceCircle.Select(r => r._nameReferencer + "." + r._nameReferencePointer)) + " -> " + identifier;
                    throw new CircularReferenceException(message, referenceCircle);
                }
            }
            return child;
        }
    }
}
