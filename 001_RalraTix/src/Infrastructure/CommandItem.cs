/*
 * Pairs a model with a Prism command that takes that model type.
 */
using Prism.Commands;

namespace RalraTix.Infrastructure
{
    public class CommandItem<TModel>
    {
        public TModel Model { get; set; }

        public DelegateCommand<TModel> DeleteCommand { get; set; }
    }
}
