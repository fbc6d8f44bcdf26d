/*
 * Checks the game's containers on their own, with no engine: FQueue's order and its refusal of
 * null, the capacity of its FixedPool, FStack's bounds, and DIndexPriorityQueue's ordering of
 * indices by key.
 */
using System;
using Xunit;

public class CollectionsTests
{
	[Fact]
	public void FQueueKeepsOrderAndRefusesNull()
	{
		FQueue queue = new FQueue();
		object a = "a", b = "b", c = "c";
		queue.Enqueue(a);
		queue.Enqueue(b);
		queue.Enqueue(c);
		Assert.Same(a, queue.Peek());
		Assert.Same(a, queue.Dequeue());
		Assert.True(queue.Contains(c));
		Assert.False(queue.Contains(a));
		Assert.Equal(new[] { b, c }, queue.ToArray());
		Assert.Throws<ArgumentNullException>(() => queue.Enqueue(null));
	}

	[Fact]
	public void FixedPoolRefusesPastItsLengthAndReusesNodes()
	{
		// With capacity 2, a third Enqueue returns false instead of throwing. Once a Dequeue frees
		// a slot it is filled again, and a Dequeue on an empty pool throws ArgumentException.
		FQueue.FixedPool pool = new FQueue.FixedPool(2);
		Assert.True(pool.Enqueue(1));
		Assert.True(pool.Enqueue(2));
		Assert.False(pool.Enqueue(3));
		Assert.Equal(1, pool.Dequeue());
		Assert.True(pool.Enqueue(3));
		Assert.Equal(2, pool.Dequeue());
		Assert.Equal(3, pool.Dequeue());
		Assert.Throws<ArgumentException>(() => pool.Dequeue());
	}

	[Fact]
	public void FStackPopsFromTheTopAndThrowsAtItsLimits()
	{
		FStack stack = new FStack(2);
		stack.Push("base");
		stack.Push("top");
		Assert.Equal("top", stack.Peek());
		// Pushing past the limit of 2 throws. On an empty stack, Peek gives null while Pop throws.
		Assert.Throws<ArgumentException>(() => stack.Push("third"));
		Assert.Equal("top", stack.Pop());
		Assert.Equal("base", stack.Pop());
		Assert.Null(stack.Peek());
		Assert.Throws<ArgumentException>(() => stack.Pop());
	}

	[Fact]
	public void DIndexPriorityQueueGivesIndicesInKeyOrder()
	{
		// The queue holds indices into keys and pops them by ascending key: 1 (1), 3 (2), 4 (3), 2
		// (4), 0 (5), whatever order they were inserted in.
		float[] keys = { 5f, 1f, 4f, 2f, 3f };
		DIndexPriorityQueue queue = new DIndexPriorityQueue(keys);
		foreach(int i in new[] { 0, 2, 1, 4, 3 })
			queue.Insert(i);
		int[] order = new int[5];
		for(int i = 0; i < 5; i++)
			order[i] = queue.Pop();
		Assert.Equal(new[] { 1, 3, 4, 2, 0 }, order);
		Assert.True(queue.IsEmpty);
	}
}
