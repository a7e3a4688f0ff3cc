public partial class OnlinePlayer : UnityEngine.Networking.NetworkBehaviour
{
	/// <summary>
	/// Tells the client copies of this object to run the yellow character selection. No arguments
	/// are passed, so the message ends right after the object's netId. What "setting the current
	/// character" means is left to the handler that runs on each client.
	/// </summary>
	public void CallRpcSetCurrentPlayerCharacter_Yellow()
	{
		// This checks NetworkServer.active, not a per-object flag. Any process with a running
		// server passes, including a host that is also a client. A process that is only a client
		// fails here, and no bytes are written or sent.
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			// A call from a client only logs an error and returns. No exception is thrown, so the
			// caller gets no failure signal other than this console message.
			UnityEngine.Debug.LogError((object)"RPC Function RpcSetCurrentPlayerCharacter_Yellow called on client.");
			return;
		}
		// Each call builds a new writer. Messages never share a buffer, and one RPC's bytes cannot
		// appear in another's message.
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		// The two 16-bit values written here are a fixed header that comes before the RPC hash.
		// The receiving side reads fields strictly in the order they were written, so these two
		// must stay first and in this order.
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// The kRpc constant is cast to uint and written in packed form. It must match the value
		// the clients registered for this RPC, or the message reaches no handler or the wrong one.
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetCurrentPlayerCharacter_Yellow);
		// netId tells each receiver which networked object should run the call. It is read from
		// the NetworkIdentity on the same GameObject, so this behaviour has to sit beside one.
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		// The message goes out on channel 0. The name string travels with the writer only to label
		// the send and is not written into the message body, so it should match the RPC being
		// sent.
		SendRPCInternal(networkWriter, 0, "RpcSetCurrentPlayerCharacter_Yellow");
	}

	/// <summary>
	/// This uses the same layout as the yellow selection call: header, hash, netId and no payload.
	/// The hash constant is the only difference, and it is what lets clients tell a blue cancel
	/// apart from the other colours.
	/// </summary>
	public void CallRpcCancelPlayerCharacterBlue()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelPlayerCharacterBlue called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// Every colour variant has its own hash constant. If a method is copied and this constant
		// is not changed, the other colour's handler runs on clients and nothing reports the
		// mistake.
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelPlayerCharacterBlue);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelPlayerCharacterBlue");
	}

	/// <summary>
	/// This is the green character cancel. Like every sender in this class, it does nothing on a
	/// client except log.
	/// </summary>
	public void CallRpcCancelPlayerCharacterGreen()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelPlayerCharacterGreen called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// The message is still a valid RPC whether or not green holds a character. Any check on
		// the current selection has to happen in the handler on the receiving side.
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelPlayerCharacterGreen);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelPlayerCharacterGreen");
	}

	/// <summary>
	/// This is the red character cancel, with the same header, hash, netId order and no arguments.
	/// </summary>
	public void CallRpcCancelPlayerCharacterRed()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelPlayerCharacterRed called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelPlayerCharacterRed);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelPlayerCharacterRed");
	}

	/// <summary>
	/// This is the yellow character cancel. Together with the blue, green and red variants above,
	/// it gives one cancel per colour slot, all with the same wire layout.
	/// </summary>
	public void CallRpcCancelPlayerCharacterYellow()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelPlayerCharacterYellow called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelPlayerCharacterYellow);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelPlayerCharacterYellow");
	}

	/// <summary>
	/// These four senders, for blue, green, red and yellow, ask clients to open the name
	/// customization step for one colour slot. They carry no arguments, so the receiver has to know
	/// from local state what to show.
	/// </summary>
	public void CallRpcOpenCustomizeNameBlue()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomizeNameBlue called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// Only this hash tells the name-open call apart from the character calls, because the
		// bytes after it (just the netId) are the same.
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomizeNameBlue);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomizeNameBlue");
	}

	/// <summary>
	/// This is the green name-customize opener. It shares its layout with the blue one.
	/// </summary>
	public void CallRpcOpenCustomizeNameGreen()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomizeNameGreen called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomizeNameGreen);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomizeNameGreen");
	}

	/// <summary>
	/// This is the red name-customize opener.
	/// </summary>
	public void CallRpcOpenCustomizeNameRed()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomizeNameRed called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomizeNameRed);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomizeNameRed");
	}

	/// <summary>
	/// This is the yellow name-customize opener. It is the last of the four.
	/// </summary>
	public void CallRpcOpenCustomizeNameYellow()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomizeNameYellow called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomizeNameYellow);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomizeNameYellow");
	}

	/// <summary>
	/// The CustomInputName group is a separate set of RPCs from the CustomizeName group. It has its
	/// own hash constants, so clients can handle opening text input apart from opening the name
	/// step.
	/// </summary>
	public void CallRpcOpenCustomInputNameBlue()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomInputNameBlue called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// Every RPC in this class gets its netId from the same NetworkIdentity. Calls made through
		// one OnlinePlayer therefore all go to that player's copy on each client.
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomInputNameBlue);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomInputNameBlue");
	}

	/// <summary>
	/// This is the green name-input opener. It sends no text and only tells clients to open input
	/// for this slot.
	/// </summary>
	public void CallRpcOpenCustomInputNameGreen()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomInputNameGreen called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomInputNameGreen);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomInputNameGreen");
	}

	/// <summary>
	/// This is the red name-input opener.
	/// </summary>
	public void CallRpcOpenCustomInputNameRed()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomInputNameRed called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomInputNameRed);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomInputNameRed");
	}

	/// <summary>
	/// This is the yellow name-input opener. Its layout is the same as its blue counterpart.
	/// </summary>
	public void CallRpcOpenCustomInputNameYellow()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomInputNameYellow called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomInputNameYellow);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomInputNameYellow");
	}

	/// <summary>
	/// This opens pronoun customization for the blue slot. The chosen pronoun is sent later by the
	/// matching confirm call, which carries it as a string.
	/// </summary>
	public void CallRpcOpenCustomizePronounBlue()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomizePronounBlue called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// The open and confirm pronoun calls use different hash constants. The receiver never has
		// to guess whether a string payload follows, because the hash alone fixes the layout.
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomizePronounBlue);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomizePronounBlue");
	}

	/// <summary>
	/// This is the green pronoun opener.
	/// </summary>
	public void CallRpcOpenCustomizePronounGreen()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomizePronounGreen called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomizePronounGreen);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomizePronounGreen");
	}

	/// <summary>
	/// This is the red pronoun opener.
	/// </summary>
	public void CallRpcOpenCustomizePronounRed()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomizePronounRed called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomizePronounRed);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomizePronounRed");
	}

	/// <summary>
	/// This is the yellow pronoun opener.
	/// </summary>
	public void CallRpcOpenCustomizePronounYellow()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOpenCustomizePronounYellow called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOpenCustomizePronounYellow);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOpenCustomizePronounYellow");
	}

	/// <summary>
	/// This sends the chosen pronoun to clients for the blue slot. The text is the only payload,
	/// placed right after the netId.
	/// </summary>
	public void CallRpcConfirmCustomizePronounBlue(string aPronoun)
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmCustomizePronounBlue called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmCustomizePronounBlue);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		// The string is written after the netId, so the receiving handler must read it in that
		// same position. It is sent exactly as given, because nothing here trims or checks it.
		networkWriter.Write(aPronoun);
		SendRPCInternal(networkWriter, 0, "RpcConfirmCustomizePronounBlue");
	}

	/// <summary>
	/// This is the green pronoun confirmation. Its layout matches the blue one: header, hash,
	/// netId, pronoun string.
	/// </summary>
	public void CallRpcConfirmCustomizePronounGreen(string aPronoun)
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmCustomizePronounGreen called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmCustomizePronounGreen);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		// For example, a call with the text "they" produces the header, the green confirm hash,
		// the netId and then that string, in that order.
		networkWriter.Write(aPronoun);
		SendRPCInternal(networkWriter, 0, "RpcConfirmCustomizePronounGreen");
	}

	/// <summary>
	/// This is the red pronoun confirmation.
	/// </summary>
	public void CallRpcConfirmCustomizePronounRed(string aPronoun)
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmCustomizePronounRed called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmCustomizePronounRed);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		networkWriter.Write(aPronoun);
		SendRPCInternal(networkWriter, 0, "RpcConfirmCustomizePronounRed");
	}

	/// <summary>
	/// This is the yellow pronoun confirmation.
	/// </summary>
	public void CallRpcConfirmCustomizePronounYellow(string aPronoun)
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmCustomizePronounYellow called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmCustomizePronounYellow);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		networkWriter.Write(aPronoun);
		SendRPCInternal(networkWriter, 0, "RpcConfirmCustomizePronounYellow");
	}

	/// <summary>
	/// This sends the entered name to clients for the blue slot. Like the pronoun confirmation, it
	/// carries one string after the netId.
	/// </summary>
	public void CallRpcConfirmCustomizeNameBlue(string aNameToSet)
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmCustomizeNameBlue called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmCustomizeNameBlue);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		// The name is written exactly as passed in. Any length or content rules have to be
		// enforced before this call or in the receiving handler.
		networkWriter.Write(aNameToSet);
		SendRPCInternal(networkWriter, 0, "RpcConfirmCustomizeNameBlue");
	}

	/// <summary>
	/// This cancels blue name input and carries no text. It differs from the blue name confirmation
	/// only in its hash and the absent string.
	/// </summary>
	public void CallRpcCancelNameInputBlue()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelNameInputBlue called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelNameInputBlue);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelNameInputBlue");
	}

	/// <summary>
	/// This is the green name confirmation. Confirm and cancel calls are separate RPCs, so their
	/// order in this class has no effect on the wire.
	/// </summary>
	public void CallRpcConfirmCustomizeNameGreen(string aNameToSet)
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmCustomizeNameGreen called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmCustomizeNameGreen);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		// The string follows the netId in the same place as in the blue variant, so one reading
		// pattern fits all four colour confirmations.
		networkWriter.Write(aNameToSet);
		SendRPCInternal(networkWriter, 0, "RpcConfirmCustomizeNameGreen");
	}

	/// <summary>
	/// This is the green name-input cancel.
	/// </summary>
	public void CallRpcCancelNameInputGreen()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelNameInputGreen called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelNameInputGreen);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelNameInputGreen");
	}

	/// <summary>
	/// This is the red name confirmation, which carries the name string.
	/// </summary>
	public void CallRpcConfirmCustomizeNameRed(string aNameToSet)
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmCustomizeNameRed called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmCustomizeNameRed);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		networkWriter.Write(aNameToSet);
		SendRPCInternal(networkWriter, 0, "RpcConfirmCustomizeNameRed");
	}

	/// <summary>
	/// This is the red name-input cancel.
	/// </summary>
	public void CallRpcCancelNameInputRed()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelNameInputRed called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelNameInputRed);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelNameInputRed");
	}

	/// <summary>
	/// This is the yellow name confirmation, which carries the name string.
	/// </summary>
	public void CallRpcConfirmCustomizeNameYellow(string aNameToSet)
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmCustomizeNameYellow called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmCustomizeNameYellow);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		networkWriter.Write(aNameToSet);
		SendRPCInternal(networkWriter, 0, "RpcConfirmCustomizeNameYellow");
	}

	/// <summary>
	/// This is the yellow name-input cancel. It is the last of the per-colour name input pairs.
	/// </summary>
	public void CallRpcCancelNameInputYellow()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelNameInputYellow called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelNameInputYellow);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelNameInputYellow");
	}

	/// <summary>
	/// These cancel the pronoun customization step for each colour. They carry no arguments, so the
	/// pronoun that clients fall back to is decided on their side.
	/// </summary>
	public void CallRpcCancelCustomizePronounBlue()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelCustomizePronounBlue called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// This hash is different from the one for RpcCancelCustomizeNameBlue. Cancelling pronouns
		// and cancelling names stay separate actions on clients even though their bytes after the
		// hash are the same.
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelCustomizePronounBlue);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelCustomizePronounBlue");
	}

	/// <summary>
	/// This is the green pronoun cancel.
	/// </summary>
	public void CallRpcCancelCustomizePronounGreen()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelCustomizePronounGreen called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelCustomizePronounGreen);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelCustomizePronounGreen");
	}

	/// <summary>
	/// This is the red pronoun cancel.
	/// </summary>
	public void CallRpcCancelCustomizePronounRed()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelCustomizePronounRed called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelCustomizePronounRed);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelCustomizePronounRed");
	}

	/// <summary>
	/// This is the yellow pronoun cancel.
	/// </summary>
	public void CallRpcCancelCustomizePronounYellow()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelCustomizePronounYellow called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelCustomizePronounYellow);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelCustomizePronounYellow");
	}

	/// <summary>
	/// These cancel the name customization step for each colour, as opposed to cancelling text
	/// input itself, which the CancelNameInput calls do.
	/// </summary>
	public void CallRpcCancelCustomizeNameBlue()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelCustomizeNameBlue called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelCustomizeNameBlue);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelCustomizeNameBlue");
	}

	/// <summary>
	/// This is the green name-customize cancel.
	/// </summary>
	public void CallRpcCancelCustomizeNameGreen()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelCustomizeNameGreen called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelCustomizeNameGreen);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelCustomizeNameGreen");
	}

	/// <summary>
	/// This is the red name-customize cancel.
	/// </summary>
	public void CallRpcCancelCustomizeNameRed()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelCustomizeNameRed called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelCustomizeNameRed);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelCustomizeNameRed");
	}

	/// <summary>
	/// This is the yellow name-customize cancel.
	/// </summary>
	public void CallRpcCancelCustomizeNameYellow()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcCancelCustomizeNameYellow called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelCustomizeNameYellow);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelCustomizeNameYellow");
	}

	/// <summary>
	/// This confirms the blue slot's data on clients. Nothing is sent after the netId, so any name
	/// or pronoun it confirms must already have reached clients, for example through the confirm
	/// calls above.
	/// </summary>
	public void CallRpcConfirmBlueData()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmBlueData called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// Each colour's data confirmation has its own hash. A client can therefore commit one slot
		// without affecting the other three.
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmBlueData);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcConfirmBlueData");
	}

	/// <summary>
	/// This is the green data confirmation, with no payload.
	/// </summary>
	public void CallRpcConfirmGreenData()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmGreenData called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmGreenData);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcConfirmGreenData");
	}

	/// <summary>
	/// This is the red data confirmation, with no payload.
	/// </summary>
	public void CallRpcConfirmRedData()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmRedData called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmRedData);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcConfirmRedData");
	}

	/// <summary>
	/// This is the yellow data confirmation, with no payload.
	/// </summary>
	public void CallRpcConfirmYellowData()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmYellowData called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmYellowData);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcConfirmYellowData");
	}

	/// <summary>
	/// This begins the pop quiz intro on clients. It is separate from the play call below, so
	/// clients can prepare for the intro before it plays.
	/// </summary>
	public void CallRpcOnlineStartPopQuizIntroEvent()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcOnlineStartPopQuizIntroEvent called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// The start and play intro calls have different hashes even though both are empty. If they
		// were swapped, clients would run the two steps in the wrong order.
		networkWriter.WritePackedUInt32((uint)kRpcRpcOnlineStartPopQuizIntroEvent);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOnlineStartPopQuizIntroEvent");
	}

	/// <summary>
	/// This plays the pop quiz intro on clients. It carries no arguments, so the timing depends
	/// only on when the server calls it.
	/// </summary>
	public void CallRpcPlayPopQuizIntroEvent()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcPlayPopQuizIntroEvent called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcPlayPopQuizIntroEvent);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcPlayPopQuizIntroEvent");
	}

	/// <summary>
	/// This reports a pop quiz answer to clients as two integers: the player index followed by the
	/// chosen option. No range is checked here, so any int can be sent.
	/// </summary>
	public void CallRpcConfirmPopQuizAnswer(int aPlayerIndex, int aOption)
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcConfirmPopQuizAnswer called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmPopQuizAnswer);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		// The ints are cast to uint and written in packed form, so small values take little space.
		// For example, player index 2 and option 3 each take one byte. A negative value such as -1
		// becomes 4294967295, which takes five bytes and turns back into -1 only if the receiver
		// casts it back to int.
		networkWriter.WritePackedUInt32((uint)aPlayerIndex);
		// The option must come after the player index. The receiver reads the two packed values in
		// this order, and swapping them would record the answer under the wrong player.
		networkWriter.WritePackedUInt32((uint)aOption);
		SendRPCInternal(networkWriter, 0, "RpcConfirmPopQuizAnswer");
	}

	/// <summary>
	/// This moves the pop quiz forward by one step on clients. It sends only the hash and netId, so
	/// clients must track which step they are on, and calling it twice advances twice.
	/// </summary>
	public void CallRpcAdvanceStepPopQuiz()
	{
		if (!UnityEngine.Networking.NetworkServer.active)
		{
			UnityEngine.Debug.LogError((object)"RPC Function RpcAdvanceStepPopQuiz called on client.");
			return;
		}
		UnityEngine.Networking.NetworkWriter networkWriter = new UnityEngine.Networking.NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// This is the last hash constant used in the class, for the advance-step call.
		networkWriter.WritePackedUInt32((uint)kRpcRpcAdvanceStepPopQuiz);
		networkWriter.Write(GetComponent<UnityEngine.Networking.NetworkIdentity>().netId);
		// As with every other sender here, the send uses channel 0. Whether calls arrive in the
		// order they were sent depends on how that channel is set up.
		SendRPCInternal(networkWriter, 0, "RpcAdvanceStepPopQuiz");
	}
}
