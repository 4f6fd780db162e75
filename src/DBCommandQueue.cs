using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the commands one after another, the lowest priority value first. A command more urgent
/// than the one running (a login asked for while a command waits on RELOGIN) runs at once.
/// </summary>
public class DBCommandQueue
{
	private DatabaseManager dbm;
	private List<DBCommandBase> waiting = new List<DBCommandBase>();
	private DBCommandBase current;

	public DBCommandQueue(DatabaseManager dbm)
	{
		this.dbm = dbm;
	}

	public void push(DBCommandBase command)
	{
		if (current != null && command.priority < current.priority) {
			dbm.StartCoroutine(command.execute());
			return;
		}
		waiting.Add(command);
	}

	/// <summary>
	/// Pushes a command and waits for it; a failure that send has not answered (one that is no
	/// ResponseType.ErrorType, such as a refusal) shows its dialog before isSuccess gets the result.
	/// </summary>
	public IEnumerator pushAndWait(DBCommandBase command, Action<bool> isSuccess)
	{
		push(command);

		while(command.executing != DBCommandBase.Status.completed)
			yield return null;

		if(!command.result.isSuccess && !Enum.IsDefined(typeof(ResponseType.ErrorType), command.result.type))
			yield return dbm.StartCoroutine(SystemDialog.confirmDialog(command.getErrorMessage(), string.Empty));

		isSuccess(command.result.isSuccess);
	}

	public IEnumerator run()
	{
		while (true) {
			if (waiting.Count == 0) {
				yield return null;
				continue;
			}
			DBCommandBase next = waiting[0];
			foreach (DBCommandBase command in waiting) {
				if (command.priority < next.priority) {
					next = command;
				}
			}
			waiting.Remove(next);
			current = next;
			yield return dbm.StartCoroutine(next.execute());
			current = null;
		}
	}
}
