/// <summary>
/// Priority queue of integer indices: insert, pop, clear, reorder and emptiness.
/// </summary>
public interface IIndexPriorityQueue {
	void Insert(int value);
	int Pop();
	void Clear();
	void ReorderUp();
	void ReorderDown();
	bool IsEmpty { get; }
}
