/*
 * Contract for a cell exposing a settable load-more visibility flag and the Action to run for
 * loading more.
 */
using System;

namespace RalraTix.HomePageCells
{
    public interface ILoadMoreButton
    {
        bool IsLoadMoreVisible { get; set; }

        Action LoadMoreAction { get; set; }
    }
}
