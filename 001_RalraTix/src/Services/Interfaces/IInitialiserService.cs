/*
 * Contract that pairs registering an Action<TViewModel> with an Initialise call taking a
 * TViewModel instance.
 */
using RalraTix.Common.Models;
using System;
using System.Runtime.CompilerServices;

namespace RalraTix.Services.Interfaces
{
    public interface IInitialiserService
    {
        void SetInitialiser<TViewModel>(Action<TViewModel> initialiser);

        void Initialise<TViewModel>(TViewModel viewModel);
    }
}
