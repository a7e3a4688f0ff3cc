/*
 * Server-side entry points that turn incoming OnlinePlayer command messages into method calls:
 * each static handler receives the target NetworkBehaviour and a NetworkReader positioned at the
 * message arguments. Every handler first checks NetworkServer.active, and if the process is not
 * running a server it logs an error naming the command and returns without touching the reader.
 * Otherwise it casts the target to OnlinePlayer, reads the arguments in a fixed order (strings,
 * packed unsigned integers cast to int, booleans, or a 32-bit integer cast to an enum) and passes
 * them to the matching Cmd method on that instance. The read order in each handler is the wire
 * layout, so it must match the order the sending side wrote the values; a mismatch shifts every
 * later read. Handlers keep no state of their own and share only the NetworkServer.active flag and
 * the reader they are given.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour
{
    /// <summary>
    /// Being static, the handler gets the target as a plain NetworkBehaviour and casts it itself.
    /// The cast throws InvalidCastException if the behaviour is not an OnlinePlayer. Here one
    /// string is read and passed to CmdOpenCustomInputNameBlue.
    /// </summary>
    protected static void InvokeCmdCmdOpenCustomInputNameBlue(NetworkBehaviour obj, NetworkReader reader)
    {
        // NetworkServer.active is false in a process that is only a client, so this guard keeps
        // the Cmd body from running anywhere but on the server. That lets the body assume
        // server-side state.
        if (!NetworkServer.active)
        {
            // The message names the command so a call that lands on a client can be traced in the
            // console. Keep the text in step with the method name if either is renamed.
            Debug.LogError("Command CmdOpenCustomInputNameBlue called on client.");
            // Returning before any read leaves the reader unconsumed; nothing else in this handler
            // depends on its position.
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomInputNameBlue(reader.ReadString());
    }

    /// <summary>
    /// Green variant of the open-name handler. It has the same guard and the same single-string
    /// payload, and only the target method differs.
    /// </summary>
    protected static void InvokeCmdCmdOpenCustomInputNameGreen(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomInputNameGreen called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomInputNameGreen(reader.ReadString());
    }

    /// <summary>
    /// Red variant: one string read, forwarded to CmdOpenCustomInputNameRed.
    /// </summary>
    protected static void InvokeCmdCmdOpenCustomInputNameRed(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomInputNameRed called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomInputNameRed(reader.ReadString());
    }

    /// <summary>
    /// Yellow variant. The four colour handlers share one payload shape, so a change to that shape
    /// has to be made in all four and on the sending side together.
    /// </summary>
    protected static void InvokeCmdCmdOpenCustomInputNameYellow(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomInputNameYellow called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomInputNameYellow(reader.ReadString());
    }

    /// <summary>
    /// Opens pronoun customisation for Blue with a single string argument. The layout matches the
    /// open-name handlers, but the target method differs.
    /// </summary>
    protected static void InvokeCmdCmdOpenCustomizePronounBlue(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomizePronounBlue called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomizePronounBlue(reader.ReadString());
    }

    /// <summary>
    /// Green pronoun-open handler: one string, same guard.
    /// </summary>
    protected static void InvokeCmdCmdOpenCustomizePronounGreen(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomizePronounGreen called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomizePronounGreen(reader.ReadString());
    }

    /// <summary>
    /// Red pronoun-open handler: one string, same guard.
    /// </summary>
    protected static void InvokeCmdCmdOpenCustomizePronounRed(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomizePronounRed called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomizePronounRed(reader.ReadString());
    }

    /// <summary>
    /// Yellow pronoun-open handler: one string, same guard.
    /// </summary>
    protected static void InvokeCmdCmdOpenCustomizePronounYellow(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomizePronounYellow called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomizePronounYellow(reader.ReadString());
    }

    /// <summary>
    /// Reads two strings. C# evaluates arguments left to right, so the first string off the stream
    /// becomes the first parameter. Both are strings, so if the sender swaps their order nothing
    /// fails and the values simply land in the wrong parameters.
    /// </summary>
    protected static void InvokeCmdCmdConfirmCustomizePronounBlue(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            // Like every guard here, this is checked before any argument is read, so a client-side
            // call costs no parsing.
            Debug.LogError("Command CmdConfirmCustomizePronounBlue called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmCustomizePronounBlue(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Green pronoun confirm: two strings, read in parameter order.
    /// </summary>
    protected static void InvokeCmdCmdConfirmCustomizePronounGreen(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmCustomizePronounGreen called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmCustomizePronounGreen(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Red pronoun confirm: two strings, read in parameter order.
    /// </summary>
    protected static void InvokeCmdCmdConfirmCustomizePronounRed(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmCustomizePronounRed called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmCustomizePronounRed(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Yellow pronoun confirm: two strings, read in parameter order.
    /// </summary>
    protected static void InvokeCmdCmdConfirmCustomizePronounYellow(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmCustomizePronounYellow called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmCustomizePronounYellow(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Name confirm for Blue takes two strings, like the pronoun confirm. From here the name
    /// confirm and name-input cancel handlers alternate colour by colour.
    /// </summary>
    protected static void InvokeCmdCmdConfirmCustomizeNameBlue(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmCustomizeNameBlue called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmCustomizeNameBlue(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Cancelling name input reads one string, one fewer than the confirm above. The two payloads
    /// are not interchangeable.
    /// </summary>
    protected static void InvokeCmdCmdCancelNameInputBlue(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelNameInputBlue called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelNameInputBlue(reader.ReadString());
    }

    /// <summary>
    /// Green name confirm: two strings in parameter order.
    /// </summary>
    protected static void InvokeCmdCmdConfirmCustomizeNameGreen(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmCustomizeNameGreen called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmCustomizeNameGreen(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Green name-input cancel: one string.
    /// </summary>
    protected static void InvokeCmdCmdCancelNameInputGreen(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelNameInputGreen called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelNameInputGreen(reader.ReadString());
    }

    /// <summary>
    /// Red name confirm: two strings in parameter order.
    /// </summary>
    protected static void InvokeCmdCmdConfirmCustomizeNameRed(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmCustomizeNameRed called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmCustomizeNameRed(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Red name-input cancel: one string.
    /// </summary>
    protected static void InvokeCmdCmdCancelNameInputRed(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelNameInputRed called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelNameInputRed(reader.ReadString());
    }

    /// <summary>
    /// Yellow name confirm: two strings in parameter order.
    /// </summary>
    protected static void InvokeCmdCmdConfirmCustomizeNameYellow(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmCustomizeNameYellow called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmCustomizeNameYellow(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Yellow name-input cancel: one string.
    /// </summary>
    protected static void InvokeCmdCmdCancelNameInputYellow(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelNameInputYellow called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelNameInputYellow(reader.ReadString());
    }

    /// <summary>
    /// Pronoun-customisation cancel for Blue. It reads a single string, matching the open handler
    /// rather than the two-string confirm.
    /// </summary>
    protected static void InvokeCmdCmdCancelCustomizePronounBlue(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelCustomizePronounBlue called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelCustomizePronounBlue(reader.ReadString());
    }

    /// <summary>
    /// Green pronoun cancel: one string.
    /// </summary>
    protected static void InvokeCmdCmdCancelCustomizePronounGreen(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelCustomizePronounGreen called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelCustomizePronounGreen(reader.ReadString());
    }

    /// <summary>
    /// Red pronoun cancel: one string.
    /// </summary>
    protected static void InvokeCmdCmdCancelCustomizePronounRed(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelCustomizePronounRed called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelCustomizePronounRed(reader.ReadString());
    }

    /// <summary>
    /// Yellow pronoun cancel: one string.
    /// </summary>
    protected static void InvokeCmdCmdCancelCustomizePronounYellow(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelCustomizePronounYellow called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelCustomizePronounYellow(reader.ReadString());
    }

    /// <summary>
    /// Name-customisation cancel for Blue reads one string. It is a separate command from
    /// CmdCancelNameInputBlue above, even though both take the same payload.
    /// </summary>
    protected static void InvokeCmdCmdCancelCustomizeNameBlue(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelCustomizeNameBlue called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelCustomizeNameBlue(reader.ReadString());
    }

    /// <summary>
    /// Green name-customisation cancel: one string.
    /// </summary>
    protected static void InvokeCmdCmdCancelCustomizeNameGreen(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelCustomizeNameGreen called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelCustomizeNameGreen(reader.ReadString());
    }

    /// <summary>
    /// Red name-customisation cancel: one string.
    /// </summary>
    protected static void InvokeCmdCmdCancelCustomizeNameRed(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelCustomizeNameRed called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelCustomizeNameRed(reader.ReadString());
    }

    /// <summary>
    /// Yellow name-customisation cancel: one string.
    /// </summary>
    protected static void InvokeCmdCmdCancelCustomizeNameYellow(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelCustomizeNameYellow called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelCustomizeNameYellow(reader.ReadString());
    }

    /// <summary>
    /// Per-colour data confirm for Blue. One string is read and forwarded.
    /// </summary>
    protected static void InvokeCmdCmdConfirmBlueData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmBlueData called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmBlueData(reader.ReadString());
    }

    /// <summary>
    /// Green data confirm: one string.
    /// </summary>
    protected static void InvokeCmdCmdConfirmGreenData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmGreenData called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmGreenData(reader.ReadString());
    }

    /// <summary>
    /// Red data confirm: one string.
    /// </summary>
    protected static void InvokeCmdCmdConfirmRedData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmRedData called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmRedData(reader.ReadString());
    }

    /// <summary>
    /// Yellow data confirm: one string.
    /// </summary>
    protected static void InvokeCmdCmdConfirmYellowData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmYellowData called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmYellowData(reader.ReadString());
    }

    /// <summary>
    /// Takes no arguments, so the reader is never read. Any bytes that come with the message are
    /// ignored rather than rejected.
    /// </summary>
    protected static void InvokeCmdCmdPlayPopQuizIntroEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdPlayPopQuizIntroEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdPlayPopQuizIntroEvent();
    }

    /// <summary>
    /// Reads a string, then two packed unsigned integers. The cast to int is unchecked by default,
    /// so values up to 2147483647 pass unchanged and larger ones wrap: 4294967295 arrives as -1 and
    /// 2147483648 as -2147483648.
    /// </summary>
    protected static void InvokeCmdCmdConfirmPopQuizAnswer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            // The log is the only sign on a client that the call was dropped. No exception is
            // raised, so the caller gets no failure back.
            Debug.LogError("Command CmdConfirmPopQuizAnswer called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmPopQuizAnswer(
            reader.ReadString(),
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// Single-string payload forwarded to CmdAdvanceStepPopQuiz.
    /// </summary>
    protected static void InvokeCmdCmdAdvanceStepPopQuiz(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAdvanceStepPopQuiz called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdAdvanceStepPopQuiz(reader.ReadString());
    }

    /// <summary>
    /// No arguments and no reads, like the intro-event handler. The guard still applies.
    /// </summary>
    protected static void InvokeCmdCmdStartPopQuiz(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdStartPopQuiz called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdStartPopQuiz();
    }

    /// <summary>
    /// Two packed integers and no string. This sets it apart from most handlers in the class, where
    /// a string comes first. Both values go through the same uint-to-int wrap as above.
    /// </summary>
    protected static void InvokeCmdCmdPopQuizChooseAndDecreaseStat(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdPopQuizChooseAndDecreaseStat called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdPopQuizChooseAndDecreaseStat(
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// Three reads of three kinds in a fixed order: string, boolean, packed integer. If the boolean
    /// were moved, the integer's bytes would be read from the wrong offset.
    /// </summary>
    protected static void InvokeCmdCmdAdvanceStepCurrentEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAdvanceStepCurrentEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdAdvanceStepCurrentEvent(
            reader.ReadString(),
            reader.ReadBoolean(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// String followed by one packed integer, cast to int.
    /// </summary>
    protected static void InvokeCmdCmdShowEventChoiceOptions(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdShowEventChoiceOptions called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdShowEventChoiceOptions(
            reader.ReadString(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// Same string-then-integer layout as the choice-options handler, forwarded to
    /// CmdConfirmEventChoice.
    /// </summary>
    protected static void InvokeCmdCmdConfirmEventChoice(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmEventChoice called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmEventChoice(
            reader.ReadString(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// String then packed integer, forwarded to CmdOnEventEnd.
    /// </summary>
    protected static void InvokeCmdCmdOnEventEnd(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnEventEnd called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnEventEnd(
            reader.ReadString(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// Parameterless command; the reader is left untouched.
    /// </summary>
    protected static void InvokeCmdCmdTryFixOnlineInconsistency(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdTryFixOnlineInconsistency called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdTryFixOnlineInconsistency();
    }

    /// <summary>
    /// The enum is read with ReadInt32, a fixed four-byte value, not the packed encoding used for
    /// the int arguments. The sender must write it the same way. Casting an int to an enum does not
    /// check it against the named members, so any value reaches CmdSetNavigationAndEvent. The
    /// second string comes after the enum and before the final packed integer.
    /// </summary>
    protected static void InvokeCmdCmdSetNavigationAndEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetNavigationAndEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetNavigationAndEvent(
            reader.ReadString(),
            (MapNavigation.ENavigationMode)reader.ReadInt32(),
            reader.ReadString(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// One string, forwarded to CmdCheckFixOnlineInconsistency. It is a separate command from the
    /// parameterless CmdTryFixOnlineInconsistency.
    /// </summary>
    protected static void InvokeCmdCmdCheckFixOnlineInconsistency(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCheckFixOnlineInconsistency called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCheckFixOnlineInconsistency(reader.ReadString());
    }

    /// <summary>
    /// One string, forwarded to CmdSetRandomShopLocationForThisTurn.
    /// </summary>
    protected static void InvokeCmdCmdSetRandomShopLocationForThisTurn(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetRandomShopLocationForThisTurn called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetRandomShopLocationForThisTurn(reader.ReadString());
    }

    /// <summary>
    /// One string, forwarded to CmdSetCafeteriaEventsAndNpcsForThisTurn.
    /// </summary>
    protected static void InvokeCmdCmdSetCafeteriaEventsAndNpcsForThisTurn(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetCafeteriaEventsAndNpcsForThisTurn called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetCafeteriaEventsAndNpcsForThisTurn(reader.ReadString());
    }

    /// <summary>
    /// One string, forwarded to CmdAskServerForCafeteriaData.
    /// </summary>
    protected static void InvokeCmdCmdAskServerForCafeteriaData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAskServerForCafeteriaData called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdAskServerForCafeteriaData(reader.ReadString());
    }

    /// <summary>
    /// String, then two packed integers cast to int, read in parameter order.
    /// </summary>
    protected static void InvokeCmdCmdSetPlayerLocation(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetPlayerLocation called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetPlayerLocation(
            reader.ReadString(),
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// The order here is string, packed integer, string. The second string is read only after the
    /// integer, so the sender must write them in that sequence.
    /// </summary>
    protected static void InvokeCmdCmdSetPlayerCafeteriaLocation(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetPlayerCafeteriaLocation called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetPlayerCafeteriaLocation(
            reader.ReadString(),
            (int)reader.ReadPackedUInt32(),
            reader.ReadString()
        );
    }

    /// <summary>
    /// String then one packed integer, forwarded to CmdChooseStandardEvent.
    /// </summary>
    protected static void InvokeCmdCmdChooseStandardEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseStandardEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseStandardEvent(
            reader.ReadString(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// Single string, forwarded to CmdChooseSuitableEvent.
    /// </summary>
    protected static void InvokeCmdCmdChooseSuitableEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseSuitableEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseSuitableEvent(reader.ReadString());
    }

    /// <summary>
    /// String followed by a boolean. The boolean is read after the string, matching the parameter
    /// order.
    /// </summary>
    protected static void InvokeCmdCmdAdvanceStepChallenge(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAdvanceStepChallenge called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdAdvanceStepChallenge(
            reader.ReadString(),
            reader.ReadBoolean()
        );
    }

    /// <summary>
    /// Same string-and-boolean layout as the challenge step, forwarded to CmdAdvanceStepShop.
    /// </summary>
    protected static void InvokeCmdCmdAdvanceStepShop(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAdvanceStepShop called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdAdvanceStepShop(
            reader.ReadString(),
            reader.ReadBoolean()
        );
    }

    /// <summary>
    /// Single string, forwarded to CmdChooseItemsAvailable.
    /// </summary>
    protected static void InvokeCmdCmdChooseItemsAvailable(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseItemsAvailable called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseItemsAvailable(reader.ReadString());
    }

    /// <summary>
    /// Single string, forwarded to CmdChooseChallenge.
    /// </summary>
    protected static void InvokeCmdCmdChooseChallenge(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseChallenge called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseChallenge(reader.ReadString());
    }

    /// <summary>
    /// One string and then five packed integers, each cast to int and bound to the parameters in
    /// the order read. With five same-typed values, a reordering on the sending side goes
    /// undetected.
    /// </summary>
    protected static void InvokeCmdCmdOnlineChangePlayerOrder(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnlineChangePlayerOrder called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnlineChangePlayerOrder(
            reader.ReadString(),
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// Single string, forwarded to CmdConfirmGoToPlayerOrderRandom.
    /// </summary>
    protected static void InvokeCmdCmdConfirmGoToPlayerOrderRandom(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmGoToPlayerOrderRandom called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmGoToPlayerOrderRandom(reader.ReadString());
    }

    /// <summary>
    /// Single string, forwarded to CmdConfirmFinishPlayerOrderRandom.
    /// </summary>
    protected static void InvokeCmdCmdConfirmFinishPlayerOrderRandom(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmFinishPlayerOrderRandom called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmFinishPlayerOrderRandom(reader.ReadString());
    }

    /// <summary>
    /// Single string, forwarded to CmdChoosePlayerOrderRandom.
    /// </summary>
    protected static void InvokeCmdCmdChoosePlayerOrderRandom(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChoosePlayerOrderRandom called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChoosePlayerOrderRandom(reader.ReadString());
    }

    /// <summary>
    /// Single string, forwarded to CmdConfirmGoToChallenge.
    /// </summary>
    protected static void InvokeCmdCmdConfirmGoToChallenge(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmGoToChallenge called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmGoToChallenge(reader.ReadString());
    }

    /// <summary>
    /// String then one packed integer, forwarded to CmdConfirmChallengePlayer.
    /// </summary>
    protected static void InvokeCmdCmdConfirmChallengePlayer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmChallengePlayer called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmChallengePlayer(
            reader.ReadString(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// Same layout as CmdOnlineChangePlayerOrder: one string and five packed integers, read in
    /// parameter order.
    /// </summary>
    protected static void InvokeCmdCmdConfirmFinishPlayerOrderChallenge(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmFinishPlayerOrderChallenge called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmFinishPlayerOrderChallenge(
            reader.ReadString(),
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32(),
            (int)reader.ReadPackedUInt32()
        );
    }

    /// <summary>
    /// Single string, forwarded to CmdChooseInteractiveWeekend.
    /// </summary>
    protected static void InvokeCmdCmdChooseInteractiveWeekend(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseInteractiveWeekend called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseInteractiveWeekend(reader.ReadString());
    }

    /// <summary>
    /// Two strings, bound left to right to the parameters of CmdEndingChooseNpc_SelectNpc.
    /// </summary>
    protected static void InvokeCmdCmdEndingChooseNpc_SelectNpc(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdEndingChooseNpc_SelectNpc called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdEndingChooseNpc_SelectNpc(
            reader.ReadString(),
            reader.ReadString()
        );
    }

    /// <summary>
    /// Two strings, bound left to right to the parameters of CmdEndingChooseNpc_ConfirmNpcChosen.
    /// The layout is the same as the select handler above.
    /// </summary>
    protected static void InvokeCmdCmdEndingChooseNpc_ConfirmNpcChosen(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            // Like the other guards, this one stops the call on a client before any read.
            Debug.LogError("Command CmdEndingChooseNpc_ConfirmNpcChosen called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdEndingChooseNpc_ConfirmNpcChosen(
            reader.ReadString(),
            reader.ReadString()
        );
    }
}
