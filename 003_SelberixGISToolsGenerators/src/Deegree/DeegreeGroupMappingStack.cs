/*
 * Builds one nested tree of deegree Complex elements for a run of columns whose origins share
 * ancestor chains. Two stacks move together: every ancestor goes on the ancestor stack, but only
 * non-abstract ones get a Complex element on the element stack, and primitives are added to the
 * top element. When a column's chain differs, the stacks pop back to the longest shared prefix,
 * attaching each closed element to its parent, and then the new tail is pushed. GetMapping must
 * come last, because it empties the element stack into a single root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Selberix.GISTools.Generators.Model;

namespace Selberix.GISTools.Generators.Deegree
{
    class DeegreeGroupMappingStack
    {
        private readonly XNamespace _dg;
        private readonly Stack<Ancestor> _ancestorsStack;
        private readonly Stack<XElement> _mappingElementsStack;
        private List<Ancestor> _currentAncestors;
        private readonly string _nsPrefix;

        public DeegreeGroupMappingStack(IEnumerable<Ancestor> ancestors, XNamespace deegreeNs, string nsPrefix)
        {
            _dg = deegreeNs;
            _nsPrefix = nsPrefix;
            _ancestorsStack = new Stack<Ancestor>();
            _mappingElementsStack = new Stack<XElement>();
            _currentAncestors = new List<Ancestor>(ancestors);
            foreach (var ancestor in ancestors)
            {
                Push(ancestor);
            }
        }

        public void AddPrimitiveMapping(XElement primitiveMapping)
        {
            // Needs at least one non-abstract ancestor on the stack; with an empty element stack,
            // Peek throws InvalidOperationException.
            _mappingElementsStack.Peek().Add(primitiveMapping);
        }

        public XElement GetMapping()
        {
            // Each pop nests the previous element into the one below it, so the bottom (outermost)
            // element is returned. A second call throws on the empty stack.
            XElement child = _mappingElementsStack.Pop();
            while (_mappingElementsStack.Any())
            {
                XElement parent = _mappingElementsStack.Pop();
                parent.Add(child);
                child = parent;
            }

            return child;
        }

        public void SyncAncestorsWithColumn(List<Ancestor> ancestorsFromColumn)
        {
            // ToList is needed because the prefix is computed lazily from _currentAncestors, which
            // is replaced below. Example: current [A, B, C] and column [A, B, D, E] give [A, B]; C
            // is popped and attached to B's element, then D and E are pushed. If even the first
            // ancestors differ, Last throws.
            var commonAncestors = GetCommonAncestors(ancestorsFromColumn).ToList();
            var lastCommonAncestor = commonAncestors.Last();
            var numOfcommonAncestors = commonAncestors.Count;

            while (!Equals(_ancestorsStack.Peek(), lastCommonAncestor))
            {
                Pop();
            }

            _currentAncestors = new List<Ancestor>(ancestorsFromColumn);

            for (var i = numOfcommonAncestors; i < ancestorsFromColumn.Count; i++)
            {
                var ancestor = ancestorsFromColumn[i];
                Push(ancestor);
            }
        }

        /// <summary>
        /// Yields the current chain's items position by position while they equal the given chain
        /// (by Ancestor's Equals). It stops at the first mismatch or at the shorter length.
        /// </summary>
        private IEnumerable<Ancestor> GetCommonAncestors(List<Ancestor> ancestors)
        {
            var maximumNumberOfAncestors = Math.Min(_currentAncestors.Count, ancestors.Count);
            for (var i = 0; i < maximumNumberOfAncestors; i++)
            {
                if (Equals(ancestors[i], _currentAncestors[i]))
                {
                    yield return _currentAncestors[i];
                    continue;
                }

                yield break;
            }
        }

        /// <summary>
        /// Attaches the closed element to its parent before discarding it. An abstract ancestor has
        /// no element, so only the ancestor is popped.
        /// </summary>
        private void Pop()
        {
            if (!_ancestorsStack.Peek().IsAbstract)
            {
                var child = _mappingElementsStack.Pop();
                var parent = _mappingElementsStack.Peek();
                parent.Add(child);
            }
            _ancestorsStack.Pop();
        }

        private XElement CreateAncestorElement(Ancestor ancestor)
        {
            return new XElement(_dg + "Complex",
                new XAttribute("path", _nsPrefix + ":" + ancestor.Name));
        }

        private void Push(Ancestor ancestor)
        {
            _ancestorsStack.Push(ancestor);
            if (!ancestor.IsAbstract)
            {
                _mappingElementsStack.Push(CreateAncestorElement(ancestor));
            }
        }
    }
}
