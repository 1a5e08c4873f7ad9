/*
 * Shuffles the movable, non-fruit candies of a field among their own places. Helper gathers those
 * candies into a randomly ordered list, then runs CandyFieldHelper.Fill over the same places and
 * hands out the list from its front, one candy per place. A candy is recolored where needed so
 * that the shuffle creates no ready-made run of three. Each placement is recorded in a
 * MixingCandiesCommand. MixingWithStatusCheck repeats the shuffle until a combination exists or
 * the limit is reached.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Utils;

public static class CandyFieldMixing
{

    private class Helper
    {
        public readonly MixingCandiesCommand Command;

        private readonly Matrix2D<ICell> _cells;
        private readonly Matrix2D<ICandy> _candies;
        private readonly List<ICandy> _candyList;
        private readonly System.Random _random; 

        public Helper(ICandyField field)
        {
            // A SortedList keyed by random ints returns its values in random order when it is read
            // back.
            var mixedList = new SortedList<int, ICandy>();
            Command = new MixingCandiesCommand();
            _cells = field.Cells;
            _candies = field.Candies;
            _random = new System.Random();

            _candies.ForEach((x, y, candy) =>
            {
                if (!(CandyFieldHelper.PlaceIsAvailableToMoves(_cells, _candies, new Index2D(x, y)) && !(_candies.GetItem(x, y) is IFruit)))
                    return;

                // Random keys give the order; a key already drawn is drawn again.
                var key = _random.Next();
                // Add throws on a duplicate key, so a key that is already taken is drawn again.
                while (mixedList.ContainsKey(key))
                    key = _random.Next();
                mixedList.Add(key, _candies.GetItem(x, y));
            }); 

            // The list follows ascending key order, which is the shuffled order.
            _candyList = mixedList.ToList().ConvertAll( input => input.Value );

            // Passes fieldIsEmpty false because the places still hold candies, so neighbours to
            // the right and below count. IsAvailable applies the same test used for gathering,
            // which gives one list entry per place filled.
            CandyFieldHelper.Fill(_cells, _candies, IsAvailable, GetColor, GetColorByIgnored, WriteItem, false);

        }

        private bool IsAvailable(Matrix2D<ICell> cells, Matrix2D<ICandy> candies, Index2D index)
        {
            return CandyFieldHelper.PlaceIsAvailableToMoves(cells, _candies, index) && !(_candies.GetItem(index) is IFruit);
        }

        /// <summary>
        /// Proposes the color of the next candy to be placed. For an uncolored candy it gives null,
        /// so Fill does no run check.
        /// </summary>
        private CandyColors? GetColor()
        {
            var firstCandy = _candyList[0] as BaseColoredCandy;
            return firstCandy == null ? null : (CandyColors?) firstCandy.Color;
        }

        /// <summary>
        /// The search starts at index 1 because index 0 is the candidate that was just rejected.
        /// Swapping the found candy to the front makes WriteItem place it next.
        /// </summary>
        private CandyColors GetColorByIgnored(int[] ignoredColors)
        {
            // Search for the first not filled item whose color is not ignored.
            for (var i = 1; i < _candyList.Count; i++)
            {
                var candy = _candyList[i];
                if (!(candy is BaseColoredCandy))
                    continue;
                var color = ((BaseColoredCandy) candy).Color;
                if (ignoredColors.Contains((int) color))
                    continue;
                _candyList[i] = _candyList[0];
                _candyList[0] = candy;
                return color;
            }

            // Used when no remaining candy has an allowed color. WriteItem then repaints the front
            // candy with this random color.
            return CandyColorHelper.GetRandomColor(ignoredColors);
        }

        /// <summary>
        /// Consumes the front of the list, so each call places the next candy. The candy is
        /// repainted only when a color was chosen and the candy is colored.
        /// </summary>
        private void WriteItem(int x, int y, CandyColors? color)
        {
            var candy = _candyList[0];
            if (color != null && candy is BaseColoredCandy)
                ((BaseColoredCandy)candy).Color = color.Value;
            _candyList.RemoveAt(0);
            _candies.SetItem(x, y, candy);
            Command.Add(new Index2D(x, y), candy);

        }
    }

    /// <summary>
    /// Each attempt reshuffles the field in place. When every attempt fails, the field keeps the
    /// last shuffle and null is returned.
    /// </summary>
    public static MixingCandiesCommand MixingWithStatusCheck(ICandyField field, bool isBoosterMixing = true, int limit = 1000)
    {
        for (var i = 0; i < limit; i++)
        {
            var mixingCommand = Mixing(field, isBoosterMixing);
            if (CandyFieldCombinations.CheckCobinationsExists(field))
                return mixingCommand;
        }
        return null;
    }

    public static MixingCandiesCommand Mixing(ICandyField field, bool isBoosterMixing = true)
    {
        // The Helper constructor has already shuffled the field. The initializer only sets
        // IsBoosterMixing on the finished command.
        var helper = new Helper(field) {Command = {IsBoosterMixing = isBoosterMixing}};
        return helper.Command;
    }

}
