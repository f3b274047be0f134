using System.Collections.Generic;
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Combinations
{
    public class CombinationsContainer
    {
        public Dictionary<ItemColor, int> Colors = new Dictionary<ItemColor, int>();

        public bool Candypocalypse;
        public Dictionary<CombinationType, List<Combination>> Combinations = new Dictionary<CombinationType, List<Combination>>();
        public int Count { get; private set; }

        public bool VerticalPresents;

        public CombinationsContainer()
        {
            Colors.Add(ItemColor.Red, 0);
            Colors.Add(ItemColor.Blue, 0);
            Colors.Add(ItemColor.Green, 0);
            Colors.Add(ItemColor.Purple, 0);
            Colors.Add(ItemColor.Orange, 0);
            Colors.Add(ItemColor.Yellow, 0);
        }

        public void Add(CombinationType type, Combination combination)
        {
            Count++;

            if (combination.Center != null)
            {
                var colorableElement = combination.Center.Item as IColorable;
                if (colorableElement != null && colorableElement.Color != ItemColor.None)
                    Colors[colorableElement.Color]++;
            }

            if (combination.Vertical)
                VerticalPresents = true;

            if (!Combinations.ContainsKey(type)) Combinations.Add(type, new List<Combination>());
            Combinations[type].Add(combination);
        }

        public bool IsEmpty() => Count <= 0;
    }
}
