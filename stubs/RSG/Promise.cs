// Stand-in for the RSG promises library (C-Sharp-Promise): a promise of a value that is later
// resolved with the value or rejected with an exception. Callbacks given to Then run when the
// promise resolves (at once if it already has); Catch runs on a rejection; Done ends a chain, and
// a rejection that reaches it unhandled is logged. An exception thrown by the resolver function or
// by a Then callback rejects the promise that follows.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RSG
{
	public interface IPromise
	{
		IPromise Catch(Action<Exception> onRejected);
		void Done();
	}

	public interface IPromise<PromisedT>
	{
		IPromise Then(Action<PromisedT> onResolved);
	}

	// What Then, Catch and Done hand back: a promise without a value that settles when the one
	// before it has been handled.
	internal sealed class Promise : IPromise
	{
		readonly Settlement<object> settlement = new Settlement<object>();

		internal void Resolve() { settlement.Resolve(null); }
		internal void Reject(Exception ex) { settlement.Reject(ex); }

		public IPromise Catch(Action<Exception> onRejected)
		{
			var next = new Promise();
			settlement.Subscribe(_ => next.Resolve(), ex =>
			{
				try { onRejected(ex); next.Resolve(); }
				catch (Exception thrown) { next.Reject(thrown); }
			});
			return next;
		}

		public void Done()
		{
			settlement.Subscribe(_ => { }, ex => Debug.LogException(ex));
		}
	}

	public class Promise<PromisedT> : IPromise<PromisedT>
	{
		readonly Settlement<PromisedT> settlement = new Settlement<PromisedT>();

		public Promise(Action<Action<PromisedT>, Action<Exception>> resolver)
		{
			try { resolver(settlement.Resolve, settlement.Reject); }
			catch (Exception ex)
			{
				if (!settlement.Pending) throw;
				settlement.Reject(ex);
			}
		}

		public static IPromise<PromisedT> Resolved(PromisedT promisedValue)
		{
			return new Promise<PromisedT>((resolve, reject) => resolve(promisedValue));
		}

		public IPromise Then(Action<PromisedT> onResolved)
		{
			var next = new Promise();
			settlement.Subscribe(value =>
			{
				try { onResolved(value); next.Resolve(); }
				catch (Exception ex) { next.Reject(ex); }
			}, next.Reject);
			return next;
		}
	}

	// The state shared by both kinds of promise: pending, then settled once with a value or an
	// exception; callbacks subscribed before settling run in order when it settles.
	internal sealed class Settlement<T>
	{
		enum State { Pending, Resolved, Rejected }

		State state;
		T value;
		Exception error;
		readonly List<KeyValuePair<Action<T>, Action<Exception>>> waiting = new List<KeyValuePair<Action<T>, Action<Exception>>>();

		internal bool Pending { get { return state == State.Pending; } }

		internal void Resolve(T resolvedValue)
		{
			if (state != State.Pending) throw new InvalidOperationException("A promise can only be settled once; it is already " + state + ".");
			value = resolvedValue;
			state = State.Resolved;
			Flush();
		}

		internal void Reject(Exception ex)
		{
			if (state != State.Pending) throw new InvalidOperationException("A promise can only be settled once; it is already " + state + ".");
			error = ex ?? new ArgumentNullException("ex");
			state = State.Rejected;
			Flush();
		}

		internal void Subscribe(Action<T> onResolved, Action<Exception> onRejected)
		{
			waiting.Add(new KeyValuePair<Action<T>, Action<Exception>>(onResolved, onRejected));
			if (state != State.Pending) Flush();
		}

		void Flush()
		{
			var callbacks = waiting.ToArray();
			waiting.Clear();
			foreach (var c in callbacks)
			{
				if (state == State.Resolved) c.Key(value);
				else c.Value(error);
			}
		}
	}
}
