/*
 * Six task outcomes; End is zero, the default value.
 */
using UnityEngine;

namespace LRBattle.Tools
{
	public enum TaskState
	{
		End,
		ExitFalse,
		EnterFalse,
		True,
		OutIndex,
		InTask,
	}
}
