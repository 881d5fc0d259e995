/*
 * Pairs a foreign key column with its constraint; the one-argument constructor leaves the
 * constraint null.
 */
using Selberix.GISTools.Generators.Model.Constraints;

namespace Selberix.GISTools.Generators.Model
{
    public class Relation
    {
        public Column Column { get; }

        public ForeignKeyConstraint ForeignKeyConstraint { get; }

        public Relation(Column column)
        {
            Column = column;
        }

        public Relation(Column column, ForeignKeyConstraint foreignKeyConstraint)
        {
            Column = column;
            ForeignKeyConstraint = foreignKeyConstraint;
        }
    }
}
