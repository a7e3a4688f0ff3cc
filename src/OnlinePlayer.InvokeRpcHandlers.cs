/*
 * Unpacks incoming client RPC messages for OnlinePlayer and forwards each one to the instance
 * method of the same name. Each handler receives the target NetworkBehaviour and a NetworkReader
 * positioned at the message arguments. Every handler first checks NetworkClient.active. When no
 * client is active, it only logs an error and neither reads the payload nor calls the method.
 * Otherwise it casts the target to OnlinePlayer and reads the arguments one by one, so the read
 * order must match the order in which the message was written. Packed unsigned integers are
 * narrowed to int, while strings and booleans pass through unchanged.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour
{
	/// <summary>
	/// Reads one string and hands it to RpcOnline_RestoreControlToPlayerOnFocus. The cast to
	/// OnlinePlayer throws InvalidCastException if the target is any other NetworkBehaviour type,
	/// and that applies to every handler here.
	/// </summary>
	protected static void InvokeRpcRpcOnline_RestoreControlToPlayerOnFocus(NetworkBehaviour obj, NetworkReader reader)
	{
		// The guard runs before any read, so a rejected call leaves the reader position untouched
		// and the instance method never runs.
		if (!NetworkClient.active)
		{
			// Only logs; nothing is thrown, so the caller continues as if the message had been
			// handled.
			Debug.LogError("RPC RpcOnline_RestoreControlToPlayerOnFocus called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOnline_RestoreControlToPlayerOnFocus(reader.ReadString());
		}
	}

	/// <summary>
	/// Carries no arguments, so the reader is never touched; only the client check and the cast
	/// decide whether RpcInputLockWaitAction_Start runs.
	/// </summary>
	protected static void InvokeRpcRpcInputLockWaitAction_Start(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcInputLockWaitAction_Start called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcInputLockWaitAction_Start();
		}
	}

	/// <summary>
	/// Also argument-free. Whether it must follow RpcInputLockWaitAction_Start depends on the
	/// instance methods, not on this dispatcher, which forwards each message independently.
	/// </summary>
	protected static void InvokeRpcRpcOnline_InputLockWaitAction_Unlock(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOnline_InputLockWaitAction_Unlock called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOnline_InputLockWaitAction_Unlock();
		}
	}

	/// <summary>
	/// The emoji value arrives as a packed unsigned integer and is cast to int. Values up to
	/// 2147483647 keep their value; in an unchecked context, 4294967295 becomes -1.
	/// </summary>
	protected static void InvokeRpcRpcSendOnlineEmoji(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSendOnlineEmoji called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSendOnlineEmoji((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Reads two strings. C# evaluates arguments left to right, so the first string in the stream
	/// becomes the first parameter. Because both have the same type, a swapped write order would go
	/// unnoticed and misroute the values.
	/// </summary>
	protected static void InvokeRpcRpcOnClickButton(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOnClickButton called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOnClickButton(reader.ReadString(), reader.ReadString());
		}
	}

	/// <summary>
	/// Reads, in fixed order, a string, a string, a packed integer narrowed to int, and a boolean.
	/// For example, a payload written as "a", "b", 3, true produces RpcSetButtonState("a", "b", 3,
	/// true).
	/// </summary>
	protected static void InvokeRpcRpcSetButtonState(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetButtonState called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetButtonState(reader.ReadString(), reader.ReadString(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean());
		}
	}

	/// <summary>
	/// Uses the same two-string prefix as the button handlers, followed by a single boolean rather
	/// than an integer and a boolean.
	/// </summary>
	protected static void InvokeRpcRpcSetUITriggerHover(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetUITriggerHover called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetUITriggerHover(reader.ReadString(), reader.ReadString(), reader.ReadBoolean());
		}
	}

	/// <summary>
	/// RpcSetOnlinePlayers and the numbered RpcSetPlayers handlers below read nothing. Any data
	/// they act on must come from state already held on the client.
	/// </summary>
	protected static void InvokeRpcRpcSetOnlinePlayers(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetOnlinePlayers called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetOnlinePlayers();
		}
	}

	/// <summary>
	/// The _2, _3 and _4 variants are separate RPCs, each with its own handler, rather than one
	/// handler taking a count parameter.
	/// </summary>
	protected static void InvokeRpcRpcSetPlayers_2(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetPlayers_2 called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetPlayers_2();
		}
	}

	/// <summary>
	/// Argument-free, like its neighbours; the numeric suffix only selects which instance method
	/// runs.
	/// </summary>
	protected static void InvokeRpcRpcSetPlayers_3(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetPlayers_3 called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetPlayers_3();
		}
	}

	/// <summary>
	/// Argument-free; reaches RpcSetPlayers_4 only when a client is active.
	/// </summary>
	protected static void InvokeRpcRpcSetPlayers_4(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetPlayers_4 called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetPlayers_4();
		}
	}

	/// <summary>
	/// No payload; whatever the game-mode display needs must already be on the client.
	/// </summary>
	protected static void InvokeRpcRpcShowGameMode(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcShowGameMode called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcShowGameMode();
		}
	}

	/// <summary>
	/// No payload, like RpcShowGameMode; the two differ only in which instance method they call.
	/// </summary>
	protected static void InvokeRpcRpcShowControllerMode(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcShowControllerMode called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcShowControllerMode();
		}
	}

	/// <summary>
	/// Starts the prologue on this client with no arguments, so any choice of which prologue to run
	/// lies inside the instance method.
	/// </summary>
	protected static void InvokeRpcRpcStartPrologueEvent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcStartPrologueEvent called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcStartPrologueEvent();
		}
	}

	/// <summary>
	/// The four SetCurrentPlayerCharacter handlers differ only in the colour method they call. The
	/// colour is fixed by which RPC arrives, not by a value read from the reader.
	/// </summary>
	protected static void InvokeRpcRpcSetCurrentPlayerCharacter_Blue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetCurrentPlayerCharacter_Blue called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetCurrentPlayerCharacter_Blue();
		}
	}

	/// <summary>
	/// Green variant of the colour selection; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcSetCurrentPlayerCharacter_Green(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetCurrentPlayerCharacter_Green called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetCurrentPlayerCharacter_Green();
		}
	}

	/// <summary>
	/// Red variant of the colour selection; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcSetCurrentPlayerCharacter_Red(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetCurrentPlayerCharacter_Red called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetCurrentPlayerCharacter_Red();
		}
	}

	/// <summary>
	/// Yellow variant of the colour selection; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcSetCurrentPlayerCharacter_Yellow(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetCurrentPlayerCharacter_Yellow called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetCurrentPlayerCharacter_Yellow();
		}
	}

	/// <summary>
	/// The four CancelPlayerCharacter handlers mirror the selection handlers colour for colour and
	/// likewise read no arguments.
	/// </summary>
	protected static void InvokeRpcRpcCancelPlayerCharacterBlue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelPlayerCharacterBlue called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelPlayerCharacterBlue();
		}
	}

	/// <summary>
	/// Green cancel; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcCancelPlayerCharacterGreen(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelPlayerCharacterGreen called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelPlayerCharacterGreen();
		}
	}

	/// <summary>
	/// Red cancel; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcCancelPlayerCharacterRed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelPlayerCharacterRed called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelPlayerCharacterRed();
		}
	}

	/// <summary>
	/// Yellow cancel; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcCancelPlayerCharacterYellow(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelPlayerCharacterYellow called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelPlayerCharacterYellow();
		}
	}

	/// <summary>
	/// The four OpenCustomizeName handlers open per-colour name customisation without any payload.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomizeNameBlue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomizeNameBlue called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomizeNameBlue();
		}
	}

	/// <summary>
	/// Green variant of opening name customisation.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomizeNameGreen(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomizeNameGreen called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomizeNameGreen();
		}
	}

	/// <summary>
	/// Red variant of opening name customisation.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomizeNameRed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomizeNameRed called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomizeNameRed();
		}
	}

	/// <summary>
	/// Yellow variant of opening name customisation.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomizeNameYellow(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomizeNameYellow called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomizeNameYellow();
		}
	}

	/// <summary>
	/// OpenCustomInputName is a separate RPC family from OpenCustomizeName, and it also carries no
	/// arguments.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomInputNameBlue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomInputNameBlue called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomInputNameBlue();
		}
	}

	/// <summary>
	/// Green variant; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomInputNameGreen(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomInputNameGreen called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomInputNameGreen();
		}
	}

	/// <summary>
	/// Red variant; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomInputNameRed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomInputNameRed called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomInputNameRed();
		}
	}

	/// <summary>
	/// Yellow variant; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomInputNameYellow(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomInputNameYellow called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomInputNameYellow();
		}
	}

	/// <summary>
	/// The OpenCustomizePronoun family also carries no arguments; the chosen pronoun only arrives
	/// later through the Confirm handlers.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomizePronounBlue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomizePronounBlue called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomizePronounBlue();
		}
	}

	/// <summary>
	/// Green variant of opening pronoun customisation.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomizePronounGreen(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomizePronounGreen called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomizePronounGreen();
		}
	}

	/// <summary>
	/// Red variant of opening pronoun customisation.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomizePronounRed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomizePronounRed called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomizePronounRed();
		}
	}

	/// <summary>
	/// Yellow variant of opening pronoun customisation.
	/// </summary>
	protected static void InvokeRpcRpcOpenCustomizePronounYellow(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOpenCustomizePronounYellow called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOpenCustomizePronounYellow();
		}
	}

	/// <summary>
	/// Each ConfirmCustomizePronoun handler reads exactly one string. It forwards that string to
	/// the colour-specific method, whose name, not the payload, decides the colour.
	/// </summary>
	protected static void InvokeRpcRpcConfirmCustomizePronounBlue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmCustomizePronounBlue called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmCustomizePronounBlue(reader.ReadString());
		}
	}

	/// <summary>
	/// Green pronoun confirmation with its single string argument.
	/// </summary>
	protected static void InvokeRpcRpcConfirmCustomizePronounGreen(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmCustomizePronounGreen called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmCustomizePronounGreen(reader.ReadString());
		}
	}

	/// <summary>
	/// Red pronoun confirmation with its single string argument.
	/// </summary>
	protected static void InvokeRpcRpcConfirmCustomizePronounRed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmCustomizePronounRed called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmCustomizePronounRed(reader.ReadString());
		}
	}

	/// <summary>
	/// Yellow pronoun confirmation with its single string argument.
	/// </summary>
	protected static void InvokeRpcRpcConfirmCustomizePronounYellow(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmCustomizePronounYellow called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmCustomizePronounYellow(reader.ReadString());
		}
	}

	/// <summary>
	/// Name confirmation reads one string. The CancelNameInput handler that follows for the same
	/// colour reads nothing, so only confirmations carry the entered text.
	/// </summary>
	protected static void InvokeRpcRpcConfirmCustomizeNameBlue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmCustomizeNameBlue called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmCustomizeNameBlue(reader.ReadString());
		}
	}

	/// <summary>
	/// Cancels blue name input with no payload.
	/// </summary>
	protected static void InvokeRpcRpcCancelNameInputBlue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelNameInputBlue called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelNameInputBlue();
		}
	}

	/// <summary>
	/// Green name confirmation; it reads a single string.
	/// </summary>
	protected static void InvokeRpcRpcConfirmCustomizeNameGreen(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmCustomizeNameGreen called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmCustomizeNameGreen(reader.ReadString());
		}
	}

	/// <summary>
	/// Cancels green name input with no payload.
	/// </summary>
	protected static void InvokeRpcRpcCancelNameInputGreen(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelNameInputGreen called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelNameInputGreen();
		}
	}

	/// <summary>
	/// Red name confirmation; it reads a single string.
	/// </summary>
	protected static void InvokeRpcRpcConfirmCustomizeNameRed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmCustomizeNameRed called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmCustomizeNameRed(reader.ReadString());
		}
	}

	/// <summary>
	/// Cancels red name input with no payload.
	/// </summary>
	protected static void InvokeRpcRpcCancelNameInputRed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelNameInputRed called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelNameInputRed();
		}
	}

	/// <summary>
	/// Yellow name confirmation; it reads a single string.
	/// </summary>
	protected static void InvokeRpcRpcConfirmCustomizeNameYellow(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmCustomizeNameYellow called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmCustomizeNameYellow(reader.ReadString());
		}
	}

	/// <summary>
	/// Cancels yellow name input with no payload.
	/// </summary>
	protected static void InvokeRpcRpcCancelNameInputYellow(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelNameInputYellow called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelNameInputYellow();
		}
	}

	/// <summary>
	/// The CancelCustomizePronoun handlers carry no arguments, so cancelling sends no pronoun value
	/// back.
	/// </summary>
	protected static void InvokeRpcRpcCancelCustomizePronounBlue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelCustomizePronounBlue called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelCustomizePronounBlue();
		}
	}

	/// <summary>
	/// Green pronoun cancel.
	/// </summary>
	protected static void InvokeRpcRpcCancelCustomizePronounGreen(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelCustomizePronounGreen called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelCustomizePronounGreen();
		}
	}

	/// <summary>
	/// Red pronoun cancel.
	/// </summary>
	protected static void InvokeRpcRpcCancelCustomizePronounRed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelCustomizePronounRed called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelCustomizePronounRed();
		}
	}

	/// <summary>
	/// Yellow pronoun cancel.
	/// </summary>
	protected static void InvokeRpcRpcCancelCustomizePronounYellow(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelCustomizePronounYellow called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelCustomizePronounYellow();
		}
	}

	/// <summary>
	/// CancelCustomizeName is distinct from CancelNameInput, and both families read nothing.
	/// </summary>
	protected static void InvokeRpcRpcCancelCustomizeNameBlue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelCustomizeNameBlue called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelCustomizeNameBlue();
		}
	}

	/// <summary>
	/// Green name-customisation cancel.
	/// </summary>
	protected static void InvokeRpcRpcCancelCustomizeNameGreen(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelCustomizeNameGreen called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelCustomizeNameGreen();
		}
	}

	/// <summary>
	/// Red name-customisation cancel.
	/// </summary>
	protected static void InvokeRpcRpcCancelCustomizeNameRed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelCustomizeNameRed called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelCustomizeNameRed();
		}
	}

	/// <summary>
	/// Yellow name-customisation cancel.
	/// </summary>
	protected static void InvokeRpcRpcCancelCustomizeNameYellow(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelCustomizeNameYellow called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelCustomizeNameYellow();
		}
	}

	/// <summary>
	/// The ConfirmData handlers take no arguments, so the confirmed data is whatever the client
	/// already holds for that colour.
	/// </summary>
	protected static void InvokeRpcRpcConfirmBlueData(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmBlueData called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmBlueData();
		}
	}

	/// <summary>
	/// Green data confirmation; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcConfirmGreenData(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmGreenData called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmGreenData();
		}
	}

	/// <summary>
	/// Red data confirmation; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcConfirmRedData(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmRedData called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmRedData();
		}
	}

	/// <summary>
	/// Yellow data confirmation; it reads no data.
	/// </summary>
	protected static void InvokeRpcRpcConfirmYellowData(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmYellowData called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmYellowData();
		}
	}

	/// <summary>
	/// Starts the pop quiz intro on the client with no payload.
	/// </summary>
	protected static void InvokeRpcRpcOnlineStartPopQuizIntroEvent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOnlineStartPopQuizIntroEvent called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOnlineStartPopQuizIntroEvent();
		}
	}

	/// <summary>
	/// Plays the pop quiz intro; like the start handler above, it reads nothing from the message.
	/// </summary>
	protected static void InvokeRpcRpcPlayPopQuizIntroEvent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcPlayPopQuizIntroEvent called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcPlayPopQuizIntroEvent();
		}
	}

	/// <summary>
	/// Reads two packed integers, each narrowed to int. The first value read becomes the first
	/// parameter, so a message written as 2 then 5 yields RpcConfirmPopQuizAnswer(2, 5).
	/// </summary>
	protected static void InvokeRpcRpcConfirmPopQuizAnswer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmPopQuizAnswer called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmPopQuizAnswer((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Advances the pop quiz by one step with no arguments; any step index lives on the client.
	/// </summary>
	protected static void InvokeRpcRpcAdvanceStepPopQuiz(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAdvanceStepPopQuiz called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcAdvanceStepPopQuiz();
		}
	}

	/// <summary>
	/// Carries no payload; any waiting happens inside the instance method, since this handler
	/// returns as soon as the call does.
	/// </summary>
	protected static void InvokeRpcRpcWaitAndStartPopQuiz(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcWaitAndStartPopQuiz called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcWaitAndStartPopQuiz();
		}
	}

	/// <summary>
	/// Reads fifteen packed integers in sequence, each cast to int, and evaluates them left to
	/// right into the fifteen parameters. The message must hold all fifteen in this order, and
	/// dropping or inserting one shifts every later value into the wrong parameter.
	/// </summary>
	protected static void InvokeRpcRpcStartPopQuiz(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcStartPopQuiz called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcStartPopQuiz((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Reads two packed integers in order and narrows each to int before the call.
	/// </summary>
	protected static void InvokeRpcRpcPopQuizChooseAndDecreaseStat(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcPopQuizChooseAndDecreaseStat called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcPopQuizChooseAndDecreaseStat((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Reads a boolean first and then a packed integer. Reading them in the other order would
	/// interpret the boolean's byte as the start of the integer and misread both values.
	/// </summary>
	protected static void InvokeRpcRpcAdvanceStepCurrentEvent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAdvanceStepCurrentEvent called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcAdvanceStepCurrentEvent(reader.ReadBoolean(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Reads a single packed integer, narrowed to int, as the only argument to
	/// RpcShowEventChoiceOptions.
	/// </summary>
	protected static void InvokeRpcRpcShowEventChoiceOptions(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcShowEventChoiceOptions called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcShowEventChoiceOptions((int)reader.ReadPackedUInt32());
		}
	}
}
