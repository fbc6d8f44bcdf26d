/// <summary>
/// A state shared by every controller of a type: Begin, Update and End hand the typed controller and
/// the data it stored for this state (AIController.StoreData) to OnBegin, OnUpdate and OnEnd. Keep no
/// per-controller fields here; they belong in the data.
/// </summary>
public abstract class AIDataState<TController, TData> : IAIState
	where TController : AIController
	where TData : class, IAIData {

	public virtual void Prepare () {
	}

	public void Begin (IAIObject obj) {
		TController controller = (TController)obj;
		OnBegin(controller, DataOf(controller));
	}

	public void Update (IAIObject obj) {
		TController controller = (TController)obj;
		OnUpdate(controller, DataOf(controller));
	}

	public void End (IAIObject obj) {
		TController controller = (TController)obj;
		OnEnd(controller, DataOf(controller));
	}

	private TData DataOf (TController controller) {
		return AISystem.Instance.GetData(controller, GetType()) as TData;
	}

	protected abstract void OnBegin (TController controller, TData data);
	protected abstract void OnUpdate (TController controller, TData data);
	protected abstract void OnEnd (TController controller, TData data);
}
