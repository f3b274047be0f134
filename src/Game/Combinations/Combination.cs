using System.Collections.Generic;
using System.Text;
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Combinations
{
    public class Combination
    {
        public Cell Center;
        public List<Cell> Cells = new List<Cell>();
        public bool Vertical;

        public override string ToString()
        {
            var result = new StringBuilder(Center + ": ");
            foreach (var cell in Cells)
                result.Append(cell + " ");
            return result.ToString();
        }
    }
}
