/*
 * Client-side senders for networked commands on the player object: name and pronoun dialogs for
 * the Blue, Green, Red and Yellow slots, per-slot data confirmations, and the pop-quiz and
 * event-step flow. Every method follows one pattern. With no active client it logs an error and
 * does nothing. On a server, including a host that is also a client, it calls the matching Cmd
 * method directly. Otherwise it builds a message (two fixed short values, the packed id from the
 * matching kCmd field, this object's netId, then the arguments in parameter order) and hands it to
 * SendCommandInternal. The wrappers share no state beyond the static kCmd ids and never call one
 * another, so call order is set entirely by their callers.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour
{
    /// <summary>
    /// Sends CmdOpenCustomInputNameGreen with one string. This method is the template for the rest
    /// of the file, so its steps are explained here once; the other wrappers differ only in the
    /// kCmd id, the command name string and the arguments written after netId.
    /// </summary>
    public void CallCmdOpenCustomInputNameGreen(string aClientId)
    {
        // Gate on client state: if no client is active the call is refused with an error log and
        // nothing runs, neither locally nor over the network. This check comes before the server
        // check, so a server with no active client also stops here.
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOpenCustomInputNameGreen called on server.");
            return;
        }
        // On a host the Cmd method runs at once on this machine with the caller's own argument
        // values, skipping serialization; callers therefore see the command's effects
        // synchronously only in this branch.
        if (base.isServer)
        {
            this.CmdOpenCustomInputNameGreen(aClientId);
            return;
        }
        // Reached only on a pure client. The writer is created per call and is not reused, so
        // concurrent calls never share a buffer.
        NetworkWriter networkWriter = new NetworkWriter();
        // The two short values form a fixed header that every wrapper in this file writes
        // identically before the command id; keep them unchanged and in this order.
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        // The kCmd field is an int cast to uint for the packed write; each wrapper must use its
        // own id, since the id is what selects the handler for the payload that follows.
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdOpenCustomInputNameGreen);
        // Identifies which networked object the command belongs to. GetComponent is looked up on
        // every call, so a NetworkIdentity has to be on the same GameObject.
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        // Arguments follow netId in declaration order; any reader of this message has to read the
        // same types in the same order, so adding or reordering a parameter means editing this
        // sequence too.
        networkWriter.Write(aClientId);
        // Hands the finished bytes to the base class with channel 0 and the command name; every
        // wrapper here uses channel 0, so all these commands travel on the same channel.
        base.SendCommandInternal(networkWriter, 0, "CmdOpenCustomInputNameGreen");
    }

    /// <summary>
    /// Sends CmdOpenCustomInputNameRed; the payload after netId is the single client id string,
    /// exactly as in the Green variant, so only the id and name differ.
    /// </summary>
    public void CallCmdOpenCustomInputNameRed(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOpenCustomInputNameRed called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdOpenCustomInputNameRed(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdOpenCustomInputNameRed);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdOpenCustomInputNameRed");
    }

    /// <summary>
    /// Yellow counterpart of the open-name-input wrappers; same one-string payload and same host
    /// shortcut, with its own kCmd id.
    /// </summary>
    public void CallCmdOpenCustomInputNameYellow(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOpenCustomInputNameYellow called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdOpenCustomInputNameYellow(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdOpenCustomInputNameYellow);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdOpenCustomInputNameYellow");
    }

    /// <summary>
    /// Sends CmdOpenCustomizePronounBlue with only the client id. Opening the pronoun dialog
    /// carries no pronoun value; the chosen pronoun is sent later by the matching confirm wrapper.
    /// </summary>
    public void CallCmdOpenCustomizePronounBlue(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOpenCustomizePronounBlue called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdOpenCustomizePronounBlue(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdOpenCustomizePronounBlue);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdOpenCustomizePronounBlue");
    }

    /// <summary>
    /// Green counterpart of the open-pronoun wrappers; payload is the client id string alone.
    /// </summary>
    public void CallCmdOpenCustomizePronounGreen(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOpenCustomizePronounGreen called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdOpenCustomizePronounGreen(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdOpenCustomizePronounGreen);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdOpenCustomizePronounGreen");
    }

    /// <summary>
    /// Red counterpart of the open-pronoun wrappers; payload is the client id string alone.
    /// </summary>
    public void CallCmdOpenCustomizePronounRed(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOpenCustomizePronounRed called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdOpenCustomizePronounRed(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdOpenCustomizePronounRed);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdOpenCustomizePronounRed");
    }

    /// <summary>
    /// Yellow counterpart of the open-pronoun wrappers; payload is the client id string alone.
    /// </summary>
    public void CallCmdOpenCustomizePronounYellow(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOpenCustomizePronounYellow called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdOpenCustomizePronounYellow(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdOpenCustomizePronounYellow);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdOpenCustomizePronounYellow");
    }

    /// <summary>
    /// Sends the pronoun chosen for the Blue slot. The payload carries two strings after netId, the
    /// client id first and the pronoun second.
    /// </summary>
    public void CallCmdConfirmCustomizePronounBlue(string aClientId, string aPronoun)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmCustomizePronounBlue called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmCustomizePronounBlue(aClientId, aPronoun);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmCustomizePronounBlue);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        // Written after the client id; a reader that swapped the two strings would still decode
        // without error but get the values crossed, since both fields have the same type.
        networkWriter.Write(aPronoun);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmCustomizePronounBlue");
    }

    /// <summary>
    /// Green counterpart of the pronoun confirmation; same two-string payload in the same order,
    /// client id then pronoun.
    /// </summary>
    public void CallCmdConfirmCustomizePronounGreen(string aClientId, string aPronoun)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmCustomizePronounGreen called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmCustomizePronounGreen(aClientId, aPronoun);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmCustomizePronounGreen);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        networkWriter.Write(aPronoun);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmCustomizePronounGreen");
    }

    /// <summary>
    /// Red counterpart of the pronoun confirmation; same two-string payload, client id then
    /// pronoun.
    /// </summary>
    public void CallCmdConfirmCustomizePronounRed(string aClientId, string aPronoun)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmCustomizePronounRed called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmCustomizePronounRed(aClientId, aPronoun);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmCustomizePronounRed);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        networkWriter.Write(aPronoun);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmCustomizePronounRed");
    }

    /// <summary>
    /// Yellow counterpart of the pronoun confirmation; same two-string payload, client id then
    /// pronoun.
    /// </summary>
    public void CallCmdConfirmCustomizePronounYellow(string aClientId, string aPronoun)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmCustomizePronounYellow called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmCustomizePronounYellow(aClientId, aPronoun);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmCustomizePronounYellow);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        networkWriter.Write(aPronoun);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmCustomizePronounYellow");
    }

    /// <summary>
    /// Sends the name entered for the Blue slot as a second string after the client id. On a host
    /// the name reaches CmdConfirmCustomizeNameBlue directly without being serialized.
    /// </summary>
    public void CallCmdConfirmCustomizeNameBlue(string aClientId, string aNameToSet)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmCustomizeNameBlue called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmCustomizeNameBlue(aClientId, aNameToSet);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmCustomizeNameBlue);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        // Same two-string layout as the pronoun confirmations: client id first, then the name;
        // both are plain strings, so order alone tells them apart.
        networkWriter.Write(aNameToSet);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmCustomizeNameBlue");
    }

    /// <summary>
    /// Sends CmdCancelNameInputBlue, a separate command from CmdCancelCustomizeNameBlue further
    /// down with its own kCmd id; both carry only the client id, so picking the wrong wrapper would
    /// not show up in the payload.
    /// </summary>
    public void CallCmdCancelNameInputBlue(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelNameInputBlue called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelNameInputBlue(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelNameInputBlue);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelNameInputBlue");
    }

    /// <summary>
    /// Green counterpart of the name confirmation; the client id and then the entered name are
    /// written as two strings.
    /// </summary>
    public void CallCmdConfirmCustomizeNameGreen(string aClientId, string aNameToSet)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmCustomizeNameGreen called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmCustomizeNameGreen(aClientId, aNameToSet);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmCustomizeNameGreen);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        networkWriter.Write(aNameToSet);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmCustomizeNameGreen");
    }

    /// <summary>
    /// Green counterpart of the cancel-name-input wrapper; payload is the client id alone, distinct
    /// from CmdCancelCustomizeNameGreen.
    /// </summary>
    public void CallCmdCancelNameInputGreen(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelNameInputGreen called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelNameInputGreen(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelNameInputGreen);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelNameInputGreen");
    }

    /// <summary>
    /// Red counterpart of the name confirmation; the client id and then the entered name are
    /// written as two strings.
    /// </summary>
    public void CallCmdConfirmCustomizeNameRed(string aClientId, string aNameToSet)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmCustomizeNameRed called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmCustomizeNameRed(aClientId, aNameToSet);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmCustomizeNameRed);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        networkWriter.Write(aNameToSet);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmCustomizeNameRed");
    }

    /// <summary>
    /// Red counterpart of the cancel-name-input wrapper; payload is the client id alone, distinct
    /// from CmdCancelCustomizeNameRed.
    /// </summary>
    public void CallCmdCancelNameInputRed(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelNameInputRed called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelNameInputRed(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelNameInputRed);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelNameInputRed");
    }

    /// <summary>
    /// Yellow counterpart of the name confirmation; the client id and then the entered name are
    /// written as two strings.
    /// </summary>
    public void CallCmdConfirmCustomizeNameYellow(string aClientId, string aNameToSet)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmCustomizeNameYellow called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmCustomizeNameYellow(aClientId, aNameToSet);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmCustomizeNameYellow);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        networkWriter.Write(aNameToSet);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmCustomizeNameYellow");
    }

    /// <summary>
    /// Yellow counterpart of the cancel-name-input wrapper; payload is the client id alone,
    /// distinct from CmdCancelCustomizeNameYellow.
    /// </summary>
    public void CallCmdCancelNameInputYellow(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelNameInputYellow called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelNameInputYellow(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelNameInputYellow);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelNameInputYellow");
    }

    /// <summary>
    /// Sends CmdCancelCustomizePronounBlue. It carries only the client id; unlike the confirm
    /// wrappers no pronoun is written.
    /// </summary>
    public void CallCmdCancelCustomizePronounBlue(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelCustomizePronounBlue called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelCustomizePronounBlue(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelCustomizePronounBlue);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelCustomizePronounBlue");
    }

    /// <summary>
    /// Green counterpart of the pronoun cancel; payload is the client id string alone.
    /// </summary>
    public void CallCmdCancelCustomizePronounGreen(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelCustomizePronounGreen called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelCustomizePronounGreen(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelCustomizePronounGreen);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelCustomizePronounGreen");
    }

    /// <summary>
    /// Red counterpart of the pronoun cancel; payload is the client id string alone.
    /// </summary>
    public void CallCmdCancelCustomizePronounRed(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelCustomizePronounRed called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelCustomizePronounRed(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelCustomizePronounRed);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelCustomizePronounRed");
    }

    /// <summary>
    /// Yellow counterpart of the pronoun cancel; payload is the client id string alone.
    /// </summary>
    public void CallCmdCancelCustomizePronounYellow(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelCustomizePronounYellow called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelCustomizePronounYellow(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelCustomizePronounYellow);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelCustomizePronounYellow");
    }

    /// <summary>
    /// Sends CmdCancelCustomizeNameBlue with only the client id. It is its own command id, separate
    /// from CmdCancelNameInputBlue, even though the payloads match byte for byte after the id.
    /// </summary>
    public void CallCmdCancelCustomizeNameBlue(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelCustomizeNameBlue called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelCustomizeNameBlue(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelCustomizeNameBlue);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelCustomizeNameBlue");
    }

    /// <summary>
    /// Green counterpart of the customize-name cancel; payload is the client id alone.
    /// </summary>
    public void CallCmdCancelCustomizeNameGreen(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelCustomizeNameGreen called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelCustomizeNameGreen(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelCustomizeNameGreen);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelCustomizeNameGreen");
    }

    /// <summary>
    /// Red counterpart of the customize-name cancel; payload is the client id alone.
    /// </summary>
    public void CallCmdCancelCustomizeNameRed(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelCustomizeNameRed called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelCustomizeNameRed(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelCustomizeNameRed);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelCustomizeNameRed");
    }

    /// <summary>
    /// Yellow counterpart of the customize-name cancel; payload is the client id alone.
    /// </summary>
    public void CallCmdCancelCustomizeNameYellow(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCancelCustomizeNameYellow called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdCancelCustomizeNameYellow(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelCustomizeNameYellow);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdCancelCustomizeNameYellow");
    }

    /// <summary>
    /// Sends CmdConfirmBlueData with just the client id. No name or pronoun travels with it, so the
    /// server side works from whatever state it already holds for that slot.
    /// </summary>
    public void CallCmdConfirmBlueData(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmBlueData called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmBlueData(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmBlueData);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmBlueData");
    }

    /// <summary>
    /// Green counterpart of the slot-data confirmation; payload is the client id string alone.
    /// </summary>
    public void CallCmdConfirmGreenData(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmGreenData called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmGreenData(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmGreenData);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmGreenData");
    }

    /// <summary>
    /// Red counterpart of the slot-data confirmation; payload is the client id string alone.
    /// </summary>
    public void CallCmdConfirmRedData(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmRedData called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmRedData(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmRedData);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmRedData");
    }

    /// <summary>
    /// Yellow counterpart of the slot-data confirmation; payload is the client id string alone.
    /// </summary>
    public void CallCmdConfirmYellowData(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmYellowData called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmYellowData(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmYellowData);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmYellowData");
    }

    /// <summary>
    /// Sends CmdPlayPopQuizIntroEvent with no arguments. The message ends right after netId, so the
    /// only thing it tells the receiver is which object issued it.
    /// </summary>
    public void CallCmdPlayPopQuizIntroEvent()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdPlayPopQuizIntroEvent called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdPlayPopQuizIntroEvent();
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdPlayPopQuizIntroEvent);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        // Nothing is written between netId and the send, because the command has no parameters.
        base.SendCommandInternal(networkWriter, 0, "CmdPlayPopQuizIntroEvent");
    }

    /// <summary>
    /// Sends a pop-quiz answer: the client id string, then the player index and chosen option as
    /// packed unsigned values. On a host both ints reach CmdConfirmPopQuizAnswer unchanged.
    /// </summary>
    public void CallCmdConfirmPopQuizAnswer(string aClientId, int aPlayerIndex, int aOption)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmPopQuizAnswer called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdConfirmPopQuizAnswer(aClientId, aPlayerIndex, aOption);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmPopQuizAnswer);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        // The int is cast to uint before packed writing, so non-negative values travel as-is,
        // while a negative one wraps under C# unchecked conversion; for example -1 becomes
        // 4294967295, which the packed form stores in more bytes and which reads back as -1 only
        // if cast back to int.
        networkWriter.WritePackedUInt32((uint)aPlayerIndex);
        // The option is written after the player index; both are packed uints of the same kind, so
        // swapping these two lines would silently swap the values on decode.
        networkWriter.WritePackedUInt32((uint)aOption);
        base.SendCommandInternal(networkWriter, 0, "CmdConfirmPopQuizAnswer");
    }

    /// <summary>
    /// Sends CmdAdvanceStepPopQuiz with only the client id; any step counting happens in the
    /// command, not here.
    /// </summary>
    public void CallCmdAdvanceStepPopQuiz(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdAdvanceStepPopQuiz called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdAdvanceStepPopQuiz(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdAdvanceStepPopQuiz);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        base.SendCommandInternal(networkWriter, 0, "CmdAdvanceStepPopQuiz");
    }

    /// <summary>
    /// Sends CmdStartPopQuiz with no arguments. As with the intro event, the message ends after
    /// netId.
    /// </summary>
    public void CallCmdStartPopQuiz()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdStartPopQuiz called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdStartPopQuiz();
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdStartPopQuiz);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        base.SendCommandInternal(networkWriter, 0, "CmdStartPopQuiz");
    }

    /// <summary>
    /// Sends the stat-decrease request with two ints and no client id, unlike most wrappers here.
    /// The player index is written first, then the excluded stat value.
    /// </summary>
    public void CallCmdPopQuizChooseAndDecreaseStat(int aPlayerIndex, int aStatEnumExcluded)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdPopQuizChooseAndDecreaseStat called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdPopQuizChooseAndDecreaseStat(aPlayerIndex, aStatEnumExcluded);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdPopQuizChooseAndDecreaseStat);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        // Both values go through the same int-to-uint cast as the quiz answer, so a value of 3 is
        // packed as 3 and read back as 3 after the reverse cast, while negative inputs wrap into
        // large unsigned values.
        networkWriter.WritePackedUInt32((uint)aPlayerIndex);
        networkWriter.WritePackedUInt32((uint)aStatEnumExcluded);
        base.SendCommandInternal(networkWriter, 0, "CmdPopQuizChooseAndDecreaseStat");
    }

    /// <summary>
    /// Sends CmdAdvanceStepCurrentEvent with three differently typed arguments: the client id
    /// string, a bool force flag and a scene index. On a host all three are passed directly.
    /// </summary>
    public void CallCmdAdvanceStepCurrentEvent(string aClientId, bool aForceNextScene, int aNewSceneIndex)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdAdvanceStepCurrentEvent called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdAdvanceStepCurrentEvent(aClientId, aForceNextScene, aNewSceneIndex);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdAdvanceStepCurrentEvent);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        // The bool is written with the writer's bool overload between the string and the packed
        // int; a reader must take string, bool, packed uint in exactly this order.
        networkWriter.Write(aForceNextScene);
        // The scene index goes through the same int-to-uint cast as the other packed ints; for
        // example 2 is sent as 2, and -1 would wrap to 4294967295.
        networkWriter.WritePackedUInt32((uint)aNewSceneIndex);
        base.SendCommandInternal(networkWriter, 0, "CmdAdvanceStepCurrentEvent");
    }
}
