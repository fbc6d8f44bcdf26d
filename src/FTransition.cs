/*
 * Transitions for an IFClientObject: Evaluate returns Activate or Undetermined, and enter, update
 * and exit hooks follow.
 */
#region Delegate
public enum FTransitionResults { Activate, Undetermined }
#endregion

#region Interface
public interface IFTransition
{
	FTransitionResults Evaluate(IFClientObject aiObj);

	void DoEnter( IFClientObject obj );
	void DoUpdate( IFClientObject obj );
	void DoExit( IFClientObject obj );
}
#endregion
