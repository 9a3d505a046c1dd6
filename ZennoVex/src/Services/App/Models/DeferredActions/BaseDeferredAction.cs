using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading;
using Realms;
using ZennoVex.Services.Api.Core;

namespace ZennoVex.Services.App.Models.DeferredActions
{
    /// <summary>
    /// Base for an action queued offline and sent to the server later. Immediate defaults to true.
    /// </summary>
    public abstract class BaseDeferredAction : Entity
    {
        public DeferredActionType Type { get; set; }

        public string ActionId { get; set; }
        public bool Immediate { get; set; } = true;

        public DateTime RequestDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        /// <summary>
        /// Retry bookkeeping: RetriesCount counts attempts and RetryDate is when the next attempt
        /// is due.
        /// </summary>
        public int RetriesCount { get; set; }
        public int Priority { get; set; }
        public DateTime? RetryDate { get; set; }
        public DeferredActionStatus Status { get; set; }

        public bool Replaceable { get; set; }
        public bool LocalChangeOnly { get; set; } //action should be completed locally but should not be sent to server
        public ApiErrorInfo LastError { get; set; } //last Api error that happened when trying to execute this action on server
        /// <summary>
        /// These mirror the Ids of NewState and OldState and are set by those setters.
        /// </summary>
        public string NewStateId { get; set; }
        public string OldStateId { get; set; }

        private static long _lastIdTicks;

        public static string NextId()
        {
            long last, next;
            do
            {
                last = Interlocked.Read(ref _lastIdTicks);
                next = Math.Max(DateTime.UtcNow.Ticks, last + 1);
            }
            while (Interlocked.CompareExchange(ref _lastIdTicks, next, last) != last);
            return next.ToString();
        }
    }

    /// <summary>
    /// Queued action whose payload is the entity state before and after the change.
    /// </summary>
    public class DeferredAction<T> : BaseDeferredAction where T : IEntity
    {
        public DeferredAction()
        {
            // The id comes from UTC ticks, raised past the last id given, so actions made within
            // the same tick still get distinct ids that keep their order.
            Id = NextId();
        }

        private T _oldState;
        public T OldState
        {
            get
            {
                return _oldState;
            }
            // Gives the state an id if it has none, so OldStateId is never null once a non-null
            // state is set.
            set 
            {
                _oldState = value;
                if (_oldState != null)
                {
                    // An existing id is kept. Only a null id is replaced with a new Guid.
                    _oldState.Id ??= System.Guid.NewGuid().ToString();
                    this.OldStateId = _oldState.Id;
                }
            }
        }

        private T _newState;
        public T NewState
        {
            get
            {
                return _newState;
            }
            // Same rule as OldState: a null id gets a new Guid and is copied to NewStateId.
            set { 
                _newState = value;
                if (_newState != null)
                {
                    _newState.Id ??= System.Guid.NewGuid().ToString();
                    this.NewStateId = _newState.Id;
                }
            }
        }
    }
}
