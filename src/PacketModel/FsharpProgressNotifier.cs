/*
 * Exposes float progress through IProgress and IProgressNotifier, holding a ProgressNotifier plus
 * read-only name, priority and value.
 */
using System;
using Infrastructure.ViewModels;
using PacketEngine.Interfaces;

namespace PacketModel
{
    public partial class FsharpProgressNotifier : IProgress<float>, IProgressNotifier
    {
        private readonly ProgressNotifier itsProgressNotifier;
        public bool ItsActiveFlag { get; set; }
        public float ItsValue { get; }
        public string ItsName { get; }
        public int ItsPriority { get; }
    }
}
