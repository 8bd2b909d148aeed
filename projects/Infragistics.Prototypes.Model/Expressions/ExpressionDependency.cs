/*
 * Models one node of a calculated property's dependency tree. Each node names a DataProperty and
 * may hold child nodes reached through that property's value. It may also carry the
 * CalculatedProperty that the listener attaches to objects found there. Get finds or appends
 * children, and ToString prints the tree as nested brackets, e.g. "A [B [], C []]".
 */
using System;
using System.Linq;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Expressions
{
    internal class ExpressionDependency
    {

        public ExpressionDependency(DataProperty property)
        {
            this.Property = property;
        }

        public ExpressionDependency[] Dependencies { get; private set; }
        public DataProperty Property { get; private set; }


        internal CalculatedProperty CalculatedProperty { get; set; }

        /// <summary>
        /// Matches children by DataProperty equality and returns the first hit; returns null when
        /// absent and addIfNotExists is false.
        /// </summary>
        public ExpressionDependency Get(DataProperty dataProperty, bool addIfNotExists)
        {
            if (this.Dependencies != null)
            {
                for (int i = 0; i < this.Dependencies.Length; i++)
                {
                    if (this.Dependencies[i].Property == dataProperty)
                    {
                        return this.Dependencies[i];
                    }
                }
            }

            if (addIfNotExists)
            {
                var newDependency = new ExpressionDependency(dataProperty);
                this.Add(newDependency);
                return newDependency;
            }

            return null;
        }

        public override string ToString()
        {
            return Property.Name + " [" + string.Join(", ", (Dependencies ?? new ExpressionDependency[0]).Select(item => item.ToString()).ToArray()) + "]";
        }

        /// <summary>
        /// Builds an array one element larger on each addition and swaps it in, so a Dependencies
        /// array obtained earlier keeps its old contents.
        /// </summary>
        private void Add(ExpressionDependency dependency)
        {
            if (this.Dependencies == null)
            {
                this.Dependencies = new[] { dependency };
            }
            else
            {
                var newArray = new ExpressionDependency[this.Dependencies.Length + 1];
                Array.Copy(this.Dependencies, newArray, this.Dependencies.Length);
                newArray[this.Dependencies.Length] = dependency;
                this.Dependencies = newArray;
            }
        }
    }
}
