/*
 * Keeps in-game turn state the same on every online peer. Each feature is a chain: a public N_
 * method called locally, a [Command] that runs on the server, and a [ClientRpc] that runs on every
 * client and applies the result through a manager's L_ or Online method. Random outcomes are drawn
 * once on the server and broadcast, so every peer gets the same values: pop quiz indices, shop
 * location, cafeteria layout, standard or suitable event, challenge, shop items and player order.
 * Many commands act only for the client with focus, as returned by GetCurrentOnlineClientOnFocus.
 * Steps that must finish everywhere use a callback count: the server resets it with
 * ResetRpcCallbackCounter, each client's Rpc reports back with CallCmdRpcCallback, and coroutines
 * poll AreAllClientsReady before sending the next step.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;


public partial class OnlinePlayer : NetworkBehaviour
{
	/// <summary>
	/// Polls once per frame until IsOnlineSceneAllClientsLoaded reports that every client has the
	/// scene, then waits two more seconds before broadcasting RpcWaitAndStartPopQuiz.
	/// </summary>
	private IEnumerator CoWaitToStartPopQuiz()
	{
		while( ! GeneralManager.Instance.IsOnlineSceneAllClientsLoaded() )
			yield return null;
		yield return new WaitForSeconds( 2.0f );
		CallRpcWaitAndStartPopQuiz();		//// CalcRPC. 1 of 2
	}
	/// <summary>
	/// Runs on every client. Each one reports back so the server can count it, and only the
	/// server's copy starts CoStartPopQuiz, which waits for those reports.
	/// </summary>
	[ClientRpc]
	void RpcWaitAndStartPopQuiz()
	{
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( "==R== RPC. " + Network.player.guid );
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback( Network.player.guid );
		if( isServer )
			StartCoroutine( CoStartPopQuiz() );
	}
	/// <summary>
	/// Waits until every client has acknowledged the previous Rpc, then half a second more. If
	/// CheckOnline fails after the wait, the coroutine ends and the quiz is not started.
	/// </summary>
	private IEnumerator CoStartPopQuiz()
	{
		while( ! GeneralManager.Instance.AreAllClientsReady() )
			yield return null;
		yield return new WaitForSeconds( 0.5f );
		if( ! CheckOnline() ) yield break;
		CallCmdStartPopQuiz();		//// CalcRPC. 2 of 2
	}
	[Command]
	void CmdStartPopQuiz()
	{
		// Resets the callback count with an empty client id before the quiz Rpc goes out.
		// RpcStartPopQuiz acknowledgements are then counted from zero.
		GeneralManager.Instance.ResetRpcCallbackCounter( "", false );

		int questIndex1, answIndex1_1, answIndex1_2, answIndex1_3;
		int questIndex2, answIndex2_1, answIndex2_2, answIndex2_3;
		int questIndex3, answIndex3_1, answIndex3_2, answIndex3_3, answIndex3_4, answIndex3_5, answIndex3_6;
		// All indices are drawn here, on the server: three questions with three, three and six
		// answer indices. Every peer then shows the same quiz rather than rolling its own.
		PopQuizManager.Instance.Online_PrecalculateQuestionIndices( out questIndex1, out answIndex1_1, out answIndex1_2, out answIndex1_3,
																	out questIndex2, out answIndex2_1, out answIndex2_2, out answIndex2_3,
																	out questIndex3, out answIndex3_1, out answIndex3_2, out answIndex3_3, out answIndex3_4, out answIndex3_5, out answIndex3_6 );

		CallRpcStartPopQuiz( questIndex1, answIndex1_1, answIndex1_2, answIndex1_3,
							 questIndex2, answIndex2_1, answIndex2_2, answIndex2_3,
							 questIndex3, answIndex3_1, answIndex3_2, answIndex3_3, answIndex3_4, answIndex3_5, answIndex3_6 );
	}
	/// <summary>
	/// Each client acknowledges first, then stores the server's indices in PopQuizManager. Only
	/// after that is L_StartQuiz called, so the quiz starts with the broadcast indices in place.
	/// </summary>
	[ClientRpc]
	void RpcStartPopQuiz( int aQuestionIndex1, int aAnswerIndex1_1, int aAnswerIndex1_2, int aAnswerIndex1_3,
						  int aQuestionIndex2, int aAnswerIndex2_1, int aAnswerIndex2_2, int aAnswerIndex2_3,
						  int aQuestionIndex3, int aAnswerIndex3_1, int aAnswerIndex3_2, int aAnswerIndex3_3, int aAnswerIndex3_4, int aAnswerIndex3_5, int aAnswerIndex3_6 )
	{
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( "==R== RPC. " + Network.player.guid );
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback( Network.player.guid );
		PopQuizManager.Instance.Online_SetPrecalculatedQuestionIndices( aQuestionIndex1, aAnswerIndex1_1, aAnswerIndex1_2, aAnswerIndex1_3,
																		aQuestionIndex2, aAnswerIndex2_1, aAnswerIndex2_2, aAnswerIndex2_3,
																		aQuestionIndex3, aAnswerIndex3_1, aAnswerIndex3_2, aAnswerIndex3_3, aAnswerIndex3_4, aAnswerIndex3_5, aAnswerIndex3_6 );
		PopQuizManager.Instance.L_StartQuiz();
	}




	/// <summary>
	/// The server picks the stat with GetStatEnumToDecrease, passing aStatEnumExcluded, an EStat
	/// sent as int. Every client then lowers that same stat for player aPlayerIndex. This chain has
	/// no focus check.
	/// </summary>
	public void N_PopQuizChooseAndDecreaseStat( int aPlayerIndex, int aStatEnumExcluded )
	{
		CallCmdPopQuizChooseAndDecreaseStat( aPlayerIndex, aStatEnumExcluded );
	}
	[Command]
	void CmdPopQuizChooseAndDecreaseStat( int aPlayerIndex, int aStatEnumExcluded )
	{
		int statEnumToDecrease = PopQuizManager.Instance.GetStatEnumToDecrease( aPlayerIndex, aStatEnumExcluded );
		CallRpcPopQuizChooseAndDecreaseStat( aPlayerIndex, statEnumToDecrease );
	}
	[ClientRpc]
	void RpcPopQuizChooseAndDecreaseStat( int aPlayerIndex, int aStatEnumToDecrease )
	{
		PopQuizManager.Instance.OnlineDecreaseStat( aPlayerIndex, aStatEnumToDecrease );
	}






	/// <summary>
	/// Any peer may trigger this step. The command carries this process's guid, the server resets
	/// the count for it and broadcasts at once, and each client acknowledges before advancing the
	/// event. There is no focus check and no wait for earlier acknowledgements.
	/// </summary>
	public void N_AdvanceStepCurrentEvent( bool aForceNextScene, int aNewSceneIndex )
	{
		if( ! CheckOnline() ) return;
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( ">>R>> Send RESET callback (" + Network.player.guid + ")" );
		CallCmdAdvanceStepCurrentEvent( Network.player.guid, aForceNextScene, aNewSceneIndex );
	}
	[Command]
	void CmdAdvanceStepCurrentEvent( string aClientId, bool aForceNextScene, int aNewSceneIndex )
	{
		// The reset comes before the broadcast, so the acknowledgements from
		// RpcAdvanceStepCurrentEvent fill a fresh count.
		GeneralManager.Instance.ResetRpcCallbackCounter( aClientId, false );
		CallRpcAdvanceStepCurrentEvent( aForceNextScene, aNewSceneIndex );
	}
	[ClientRpc]
	void RpcAdvanceStepCurrentEvent( bool aForceNextScene, int aNewSceneIndex )
	{
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( "==R== RPC. " + Network.player.guid );
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback( Network.player.guid );
		EventManager.Instance.L_AdvanceStepCurrentEvent( aForceNextScene, aNewSceneIndex );
	}




	/// <summary>
	/// aClientId is sent as given rather than as this process's guid. The server drops the request
	/// unless that id is the client with focus.
	/// </summary>
	public void N_ShowEventChoiceOptions( string aClientId, int aOptionSceneIndex )
	{
		if( ! CheckOnline() ) return;
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( ">>R>> ¿? Send RESET callback ¿? (only works for focus client) (" + Network.player.guid + ")" );
		CallCmdShowEventChoiceOptions( aClientId, aOptionSceneIndex );
	}
	[Command]
	void CmdShowEventChoiceOptions( string aClientId, int aOptionSceneIndex )
	{
		// A request from a client without focus starts no coroutine, so no peer shows the options
		// for it.
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
			StartCoroutine( CoWaitToResetAndShowEventChoiceOptions( aClientId, aOptionSceneIndex ) );
	}
	/// <summary>
	/// The three wait-to-reset coroutines share one shape. Each polls per frame until all clients
	/// have answered the previous Rpc, resets the count for the requester, then broadcasts. A new
	/// step from these chains therefore never goes out while a peer is still acknowledging the last
	/// one.
	/// </summary>
	private IEnumerator CoWaitToResetAndShowEventChoiceOptions( string aClientId, int aOptionSceneIndex )
	{
		while( ! GeneralManager.Instance.AreAllClientsReady() )
			yield return null;
		GeneralManager.Instance.ResetRpcCallbackCounter( aClientId, false );
		CallRpcShowEventChoiceOptions( aOptionSceneIndex );
	}
	[ClientRpc]
	void RpcShowEventChoiceOptions( int aOptionSceneIndex )
	{
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( "==R== RPC. " + Network.player.guid );
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback( Network.player.guid );
		EventManager.Instance.L_ShowEventChoiceOptions( aOptionSceneIndex );
	}





	/// <summary>
	/// Follows the same focus-checked, wait-then-reset flow as N_ShowEventChoiceOptions. It carries
	/// the choice the focus player confirmed to every client unchanged.
	/// </summary>
	public void N_ConfirmEventChoice( string aClientId, int aChoiceSelected )
	{
		if( ! CheckOnline() ) return;
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( ">>R>> ¿? Send RESET callback ¿? (only works for focus client) (" + Network.player.guid + ")" );
		CallCmdConfirmEventChoice( aClientId, aChoiceSelected );
	}
	[Command]
	void CmdConfirmEventChoice( string aClientId, int aChoiceSelected )
	{
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
			StartCoroutine( CoWaitToResetAndConfirmEventChoice( aClientId, aChoiceSelected ) );
	}
	private IEnumerator CoWaitToResetAndConfirmEventChoice( string aClientId, int aChoiceSelected )
	{
		while( ! GeneralManager.Instance.AreAllClientsReady() )
			yield return null;
		GeneralManager.Instance.ResetRpcCallbackCounter( aClientId, false );
		CallRpcConfirmEventChoice( aChoiceSelected );
	}
	[ClientRpc]
	void RpcConfirmEventChoice( int aChoiceSelected )
	{
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( "==R== RPC. " + Network.player.guid );
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback( Network.player.guid );
		EventManager.Instance.L_ConfirmEventChoice( aChoiceSelected );
	}




	/// <summary>
	/// Follows the same flow for the end of an event. aEventEnded reaches EventManager.L_OnEventEnd
	/// on each client.
	/// </summary>
	public void N_OnEventEnd( string aClientId, int aEventEnded )
	{
		if( ! CheckOnline() ) return;
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( ">>R>> ¿? Send RESET callback ¿? (only works for focus client) (" + Network.player.guid + ")" );
		CallCmdOnEventEnd( aClientId, aEventEnded );
	}
	[Command]
	void CmdOnEventEnd( string aClientId, int aEventEnded )
	{
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
			StartCoroutine( CoWaitToResetAndEventEnd( aClientId, aEventEnded ) );
	}
	private IEnumerator CoWaitToResetAndEventEnd( string aClientId, int aEventEnded )
	{
		while( ! GeneralManager.Instance.AreAllClientsReady() )
			yield return null;
		GeneralManager.Instance.ResetRpcCallbackCounter( aClientId, false );
		CallRpcOnEventEnd( aEventEnded );
	}
	[ClientRpc]
	void RpcOnEventEnd( int aEventEnded )
	{
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( "==R== RPC. " + Network.player.guid );
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback( Network.player.guid );
		EventManager.Instance.L_OnEventEnd( aEventEnded );
	}


	// Inconsistency
	public void N_TryFixOnlineInconsistency()
	{
		// Starts a resync round. Any peer may ask, the server relays the request to all clients,
		// and each client reports its own navigation mode, active event name and event scene.
		if( ! CheckOnline() ) return;
		CallCmdTryFixOnlineInconsistency();
	}
	[Command]
	void CmdTryFixOnlineInconsistency()
	{
		CallRpcTryFixOnlineInconsistency();
	}
	[ClientRpc]
	void RpcTryFixOnlineInconsistency()
	{
		// A client lacking the local online player or any of the two managers sends no report.
		if( GeneralManager.Instance.LocalOnlinePlayer != null && MapNavigation.Instance != null && EventManager.Instance != null )
		{
			MapNavigation.ENavigationMode currentNavMode = MapNavigation.Instance.GetNavigationMode();
			string currentEventActive = EventManager.Instance.GetCurrentActiveEventName();
			int currentEventScene = EventManager.Instance.GetCurrentActiveEventScene();
			GeneralManager.Instance.LocalOnlinePlayer.N_SetNavigationAndEvent( Network.player.guid, currentNavMode, currentEventActive, currentEventScene );
		}
	}





	public void N_SetNavigationAndEvent( string aClientId, MapNavigation.ENavigationMode aNavMode, string aEventActive, int aEventScene )
	{
		if( ! CheckOnline() ) return;
		CallCmdSetNavigationAndEvent( aClientId, aNavMode, aEventActive, aEventScene );
	}
	[Command]
	void CmdSetNavigationAndEvent( string aClientId, MapNavigation.ENavigationMode aNavMode, string aEventActive, int aEventScene )
	{
		// Of all the reports, only the focus client's is relayed. Its navigation and event state
		// becomes the one every client is set to.
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
		{
			CallRpcSetNavigationAndEvent( aNavMode, aEventActive, aEventScene );
		}
	}
	[ClientRpc]
	void RpcSetNavigationAndEvent( MapNavigation.ENavigationMode aNavMode, string aEventActive, int aEventScene )
	{
		if( MapNavigation.Instance != null )
		{
			// Applies the focus client's state, then each client starts the callback check. A
			// client without MapNavigation neither applies the state nor checks.
			MapNavigation.Instance.OnlineSafeSetNavigationAndEvent( aNavMode, aEventActive, aEventScene );

			// check fix inconsistency
			if( GeneralManager.Instance.LocalOnlinePlayer != null )
				GeneralManager.Instance.LocalOnlinePlayer.N_CheckFixOnlineInconsistency( Network.player.guid );
		}
	}





	// Inconsistency RPC calbacks check
	public void N_CheckFixOnlineInconsistency( string aClientId )
	{
		if( ! CheckOnline() ) return;
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( ">>R>> Send RESET callback (" + Network.player.guid + ")" );
		CallCmdCheckFixOnlineInconsistency( Network.player.guid );
	}
	[Command]
	void CmdCheckFixOnlineInconsistency( string aClientId )
	{
		// Every client sends this check, but the flag lets only the first through until
		// CoWaitToFixOnlineInconsistency clears it. That first request resets both the input-lock
		// count and the callback count with true, then broadcasts a plain acknowledgement Rpc.
		if( ! mInconsistencyFixFlag )
		{
			mInconsistencyFixFlag = true;
			GeneralManager.Instance.ResetRpcInputLockCallbackCounter( true );
			GeneralManager.Instance.ResetRpcCallbackCounter( aClientId, true );
			StartCoroutine( CoWaitToFixOnlineInconsistency() );
			CallRpcCheckFixOnlineInconsistency();
		}
	}
	/// <summary>
	/// Only acknowledges. This refills the count just reset on the server so that
	/// AreAllClientsReady can turn true.
	/// </summary>
	[ClientRpc]
	void RpcCheckFixOnlineInconsistency()
	{
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( "==R== RPC. " + Network.player.guid );
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback( Network.player.guid );
	}
	/// <summary>
	/// Clears the flag once every client has acknowledged, so the next resync round is accepted
	/// again.
	/// </summary>
	private IEnumerator CoWaitToFixOnlineInconsistency()
	{
		while( ! GeneralManager.Instance.AreAllClientsReady() )
			yield return null;
		mInconsistencyFixFlag = false;
	}





	public void N_SetRandomShopLocationForThisTurn( string aClientId )
	{
		// Sent without CheckOnline. The server rolls the location only for the focus client's
		// request and sends it as an int, which each client casts back to ESchoolLocation.
		CallCmdSetRandomShopLocationForThisTurn( aClientId );
	}
	[Command]
	void CmdSetRandomShopLocationForThisTurn( string aClientId )
	{
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
		{
			NGameConstants.ESchoolLocation currentTurnShopLocation = GameManager.Instance.CalculateRandomShopLocationForThisTurn();
			CallRpcSetRandomShopLocationForThisTurn( (int)currentTurnShopLocation );
		}
	}
	[ClientRpc]
	void RpcSetRandomShopLocationForThisTurn( int aEnumRandomShopLocation )
	{
		GameManager.Instance.OnlineSetRandomShopLocationForThisTurn( (NGameConstants.ESchoolLocation)aEnumRandomShopLocation );
	}





	public void N_SetCafeteriaEventsAndNpcsForThisTurn( string aClientId )
	{
		CallCmdSetCafeteriaEventsAndNpcsForThisTurn( aClientId );
	}
	[Command]
	void CmdSetCafeteriaEventsAndNpcsForThisTurn( string aClientId )
	{
		// Here the request id is compared with the server process's own guid, not with the focus
		// client. Only a request carrying that guid is computed and broadcast.
		if( aClientId == Network.player.guid )
		{
			int tableSpecial1, tableSpecial2, tableSpecial3, tableSpecial4, tableSpecial5;
			string stringListSpeakersPerTable, stringSpeakersPerTableSeats;
			int shopCafeteriaTableThisTurn, shopCafeteriaSeat;
			string freeLocationTable1, freeLocationTable2, freeLocationTable3, freeLocationTable4, freeLocationTable5;
			// Computes the whole cafeteria layout once: an event per five tables, strings for the
			// speakers per table and their seats, the shop's table and seat, and a free location
			// string per table. All of it goes out in one Rpc.
			GameManager.Instance.CalculateCafeteriaEventsAndNpcsForThisTurn( out tableSpecial1, out tableSpecial2, out tableSpecial3, out tableSpecial4, out tableSpecial5,
																			 out stringListSpeakersPerTable, out stringSpeakersPerTableSeats,
																			 out shopCafeteriaTableThisTurn, out shopCafeteriaSeat,
																			 out freeLocationTable1, out freeLocationTable2, out freeLocationTable3, out freeLocationTable4, out freeLocationTable5 );
			CallRpcSetCafeteriaEventsAndNpcsForThisTurn( tableSpecial1, tableSpecial2, tableSpecial3, tableSpecial4, tableSpecial5,
														 stringListSpeakersPerTable, stringSpeakersPerTableSeats,
														 shopCafeteriaTableThisTurn, shopCafeteriaSeat,
														 freeLocationTable1, freeLocationTable2, freeLocationTable3, freeLocationTable4, freeLocationTable5 );
		}
	}
	[ClientRpc]
	void RpcSetCafeteriaEventsAndNpcsForThisTurn( int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event,
												  string aStringList_SpeakersPerTable, string aStringList_SpeakersPerTableSeats,
												  int aShopCafeteriaTableThisTurn, int aShopCafeteriaSeat,
												  string aFreeLocationTable1, string aFreeLocationTable2, string aFreeLocationTable3, string aFreeLocationTable4, string aFreeLocationTable5 )
	{
		GameManager.Instance.OnlineSetCafeteriaEventsAndNpcsForThisTurn( aTable1Event, aTable2Event, aTable3Event, aTable4Event, aTable5Event,
																		 aStringList_SpeakersPerTable, aStringList_SpeakersPerTableSeats,
																		 aShopCafeteriaTableThisTurn, aShopCafeteriaSeat,
																		 aFreeLocationTable1, aFreeLocationTable2, aFreeLocationTable3, aFreeLocationTable4, aFreeLocationTable5 );
	}





	public void N_AskServerForCafeteriaData( string aClientId )
	{
		CallCmdAskServerForCafeteriaData( aClientId );
	}
	[Command]
	void CmdAskServerForCafeteriaData( string aClientId )
	{
		int tableSpecial1, tableSpecial2, tableSpecial3, tableSpecial4, tableSpecial5;
		string stringListSpeakersPerTable, stringSpeakersPerTableSeats;
		int shopCafeteriaTableThisTurn, shopCafeteriaSeat;
		string freeLocationTable1, freeLocationTable2, freeLocationTable3, freeLocationTable4, freeLocationTable5;
		// Reads the layout the server saved for this turn, so a client asking later gets the same
		// data as the others.
		GameManager.Instance.GetSavedCafeteriaData( out tableSpecial1, out tableSpecial2, out tableSpecial3, out tableSpecial4, out tableSpecial5,
													out stringListSpeakersPerTable, out stringSpeakersPerTableSeats,
													out shopCafeteriaTableThisTurn, out shopCafeteriaSeat,
													out freeLocationTable1, out freeLocationTable2, out freeLocationTable3, out freeLocationTable4, out freeLocationTable5 );

		// A first-table value of -1 is treated as no saved data. In that case nothing is sent and
		// the asking client gets no reply.
		if( tableSpecial1 != -1 )
		{
			CallRpcAskServerForCafeteriaData( aClientId, tableSpecial1, tableSpecial2, tableSpecial3, tableSpecial4, tableSpecial5,
												stringListSpeakersPerTable, stringSpeakersPerTableSeats,
												shopCafeteriaTableThisTurn, shopCafeteriaSeat,
												freeLocationTable1, freeLocationTable2, freeLocationTable3, freeLocationTable4, freeLocationTable5 );
		}
	}
	[ClientRpc]
	void RpcAskServerForCafeteriaData( string aClientId, int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event,
												  string aStringList_SpeakersPerTable, string aStringList_SpeakersPerTableSeats,
												  int aShopCafeteriaTableThisTurn, int aShopCafeteriaSeat,
												  string aFreeLocationTable1, string aFreeLocationTable2, string aFreeLocationTable3, string aFreeLocationTable4, string aFreeLocationTable5 )
	{
		// The Rpc reaches every client, but only the one whose guid was in the request applies the
		// data. The others keep what they have.
		if( aClientId == Network.player.guid )
		{
			GameManager.Instance.OnlineSetCafeteriaEventsAndNpcsForThisTurn( aTable1Event, aTable2Event, aTable3Event, aTable4Event, aTable5Event,
																			 aStringList_SpeakersPerTable, aStringList_SpeakersPerTableSeats,
																			 aShopCafeteriaTableThisTurn, aShopCafeteriaSeat,
																			 aFreeLocationTable1, aFreeLocationTable2, aFreeLocationTable3, aFreeLocationTable4, aFreeLocationTable5 );
		}
	}





	public void N_SetPlayerLocation( string aClientId, NGameConstants.EPlayerColor aPlayerColor, NGameConstants.ESchoolLocation aPlayerLocation )
	{
		// Enums travel as ints: EPlayerColor is 0 to 3 and ESchoolLocation is 0 to 6, so Red at
		// Library goes as 2 and 6. Only the focus client's request is relayed.
		CallCmdSetPlayerLocation( aClientId, (int)aPlayerColor, (int)aPlayerLocation );
	}
	[Command]
	void CmdSetPlayerLocation( string aClientId, int aEnumPlayerColor, int aEnumPlayerLocation )
	{
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
		{
			CallRpcSetPlayerLocation( aEnumPlayerColor, aEnumPlayerLocation );
		}
	}
	[ClientRpc]
	void RpcSetPlayerLocation( int aEnumPlayerColor, int aEnumPlayerLocation )
	{
		MapNavigation.Instance.OnlineSetPlayerCurrentLocation( (NGameConstants.EPlayerColor)aEnumPlayerColor, (NGameConstants.ESchoolLocation)aEnumPlayerLocation );
	}






	public void N_SetPlayerCafeteriaLocation( string aClientId, NGameConstants.EPlayerColor aPlayerColor, string aPlayerCafeteriaLocation )
	{
		// The same relay for a cafeteria spot, which travels as a string and is passed to
		// MapNavigation unchanged.
		CallCmdSetPlayerCafeteriaLocation( aClientId, (int)aPlayerColor, aPlayerCafeteriaLocation );
	}
	[Command]
	void CmdSetPlayerCafeteriaLocation( string aClientId, int aEnumPlayerColor, string aPlayerCafeteriaLocation )
	{
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
		{
			CallRpcSetPlayerCafeteriaLocation( aEnumPlayerColor, aPlayerCafeteriaLocation );
		}
	}
	[ClientRpc]
	void RpcSetPlayerCafeteriaLocation( int aEnumPlayerColor, string aPlayerCafeteriaLocation )
	{
		MapNavigation.Instance.OnlineSetPlayerCurrentCafeteriaLocation( (NGameConstants.EPlayerColor)aEnumPlayerColor, aPlayerCafeteriaLocation );
	}





	public void N_ChooseStandardEvent( string aClientId, int aEnumPlayerLocation )
	{
		CallCmdChooseStandardEvent( aClientId, aEnumPlayerLocation );
	}
	[Command]
	void CmdChooseStandardEvent( string aClientId, int aEnumPlayerLocation )
	{
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
		{
			// The server picks the standard event for the given location, so all clients get one
			// event index instead of each picking its own.
			int standardEventChosenByServer = EventManager.Instance.CalculateAndGetStandardEvent( (NGameConstants.ESchoolLocation)aEnumPlayerLocation );
			CallRpcChooseStandardEvent( standardEventChosenByServer );
		}
	}
	[ClientRpc]
	void RpcChooseStandardEvent( int aStandardEventChosenByServer )
	{
		EventManager.Instance.OnlineSetChosenStandardEvent( aStandardEventChosenByServer );
	}





	public void N_ChooseSuitableEvent( string aClientId )
	{
		CallCmdChooseSuitableEvent( aClientId );
	}
	[Command]
	void CmdChooseSuitableEvent( string aClientId )
	{
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
		{
			// Works like the standard-event chain without a location. CalculateAndGetSuitableEvent
			// runs on the server only.
			int eventChosenByServer = EventManager.Instance.CalculateAndGetSuitableEvent();
			CallRpcChooseSuitableEvent( eventChosenByServer );
		}
	}
	[ClientRpc]
	void RpcChooseSuitableEvent( int aEventChosenByServer )
	{
		EventManager.Instance.OnlineSetChosenEvent( aEventChosenByServer );
	}





	/// <summary>
	/// Uses the same instant reset-and-broadcast flow as N_AdvanceStepCurrentEvent, advancing the
	/// challenge scene in MapNavigation. aIsSceneTextFinished is passed through unchanged.
	/// </summary>
	public void N_AdvanceStepChallenge( bool aIsSceneTextFinished )
	{
		if( ! CheckOnline() ) return;
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( ">>R>> Send RESET callback (" + Network.player.guid + ")" );
		CallCmdAdvanceStepChallenge( Network.player.guid, aIsSceneTextFinished );
	}
	[Command]
	void CmdAdvanceStepChallenge( string aClientId, bool aIsSceneTextFinished )
	{
		GeneralManager.Instance.ResetRpcCallbackCounter( aClientId, false );
		CallRpcAdvanceStepChallenge( aIsSceneTextFinished );
	}
	[ClientRpc]
	void RpcAdvanceStepChallenge( bool aIsSceneTextFinished )
	{
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( "==R== RPC. " + Network.player.guid );
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback( Network.player.guid );
		MapNavigation.Instance.L_AdvanceStepChallenge( aIsSceneTextFinished );
	}





	/// <summary>
	/// The same instant flow for the shop scene.
	/// </summary>
	public void N_AdvanceStepShop( bool aIsSceneTextFinished )
	{
		if( ! CheckOnline() ) return;
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( ">>R>> Send RESET callback (" + Network.player.guid + ")" );
		CallCmdAdvanceStepShop( Network.player.guid, aIsSceneTextFinished );
	}
	[Command]
	void CmdAdvanceStepShop( string aClientId, bool aIsSceneTextFinished )
	{
		GeneralManager.Instance.ResetRpcCallbackCounter( aClientId, false );
		CallRpcAdvanceStepShop( aIsSceneTextFinished );
	}
	[ClientRpc]
	void RpcAdvanceStepShop( bool aIsSceneTextFinished )
	{
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( "==R== RPC. " + Network.player.guid );
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback( Network.player.guid );
		MapNavigation.Instance.L_AdvanceStepShop( aIsSceneTextFinished );
	}





	public void N_ChooseItemsAvailable( string aClientId )
	{
		if( ! CheckOnline() ) return;
		CallCmdChooseItemsAvailable( aClientId );
	}
	[Command]
	void CmdChooseItemsAvailable( string aClientId )
	{
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
		{
			// The server draws which shop items are available, given GeneralManager.LockedItems,
			// and sends them as a string. Each client parses that string back into the index
			// array, so the conversion and the parse must use the same format.
			int[] shopAvailability = ShopManager.Instance.CalculateItemsAvailable( GeneralManager.Instance.LockedItems );
			string shopAvailabilityString = ShopManager.Instance.ConvertToOnlineString_ItemsAvailableIndices( shopAvailability );
			CallRpcItemsAvailable( shopAvailabilityString );
		}
	}
	[ClientRpc]
	void RpcItemsAvailable( string aItemsChosenString )
	{
		int[] shopAvailability = ShopManager.Instance.ParseOnlineString_ItemsAvailableIndices( aItemsChosenString );
		ShopManager.Instance.OnlineSetItemsAvailableInShop( shopAvailability );
	}





	public void N_ChooseChallenge( string aClientId )
	{
		CallCmdChooseChallenge( aClientId );
	}
	[Command]
	void CmdChooseChallenge( string aClientId )
	{
		if( aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus() )
		{
			// The server picks the challenge, and only for the focus client's request.
			int challengeChosenByServer = EventManager.Instance.CalculateAndGetChallenge();
			CallRpcChooseChallenge( challengeChosenByServer );
		}
	}
	[ClientRpc]
	void RpcChooseChallenge( int aChallengeChosenByServer )
	{
		EventManager.Instance.OnlineSetChosenChallenge( aChallengeChosenByServer );
	}





	public void N_OnlineChangePlayerOrder( string aClientId, int aNumberOfPlayers,
										   NGameConstants.EPlayerColor aPlayerColorOrder1, NGameConstants.EPlayerColor aPlayerColorOrder2,
										   NGameConstants.EPlayerColor aPlayerColorOrder3, NGameConstants.EPlayerColor aPlayerColorOrder4 )
	{
		CallCmdOnlineChangePlayerOrder( aClientId, aNumberOfPlayers, (int)aPlayerColorOrder1, (int)aPlayerColorOrder2, (int)aPlayerColorOrder3, (int)aPlayerColorOrder4 );
	}
	[Command]
	void CmdOnlineChangePlayerOrder( string aClientId, int aNumberOfPlayers,
									 int aEnumPlayerColorOrder1, int aEnumPlayerColorOrder2, int aEnumPlayerColorOrder3, int aEnumPlayerColorOrder4 )
	{
		// No focus check. The server first reorders its online players and moves focus to the
		// first one, then every client takes the new order through GameManager. All four colour
		// slots are sent whatever aNumberOfPlayers is.
		GeneralManager.Instance.ChangeOnlinePlayerOrderAndFocusToFirstOne( aNumberOfPlayers,
																		   (NGameConstants.EPlayerColor)aEnumPlayerColorOrder1, (NGameConstants.EPlayerColor)aEnumPlayerColorOrder2,
																		   (NGameConstants.EPlayerColor)aEnumPlayerColorOrder3, (NGameConstants.EPlayerColor)aEnumPlayerColorOrder4 );
		CallRpcOnlineChangePlayerOrder( aNumberOfPlayers, aEnumPlayerColorOrder1, aEnumPlayerColorOrder2, aEnumPlayerColorOrder3, aEnumPlayerColorOrder4 );
	}
	[ClientRpc]
	void RpcOnlineChangePlayerOrder( int aNumberOfPlayers,
									 int aEnumPlayerColorOrder1, int aEnumPlayerColorOrder2, int aEnumPlayerColorOrder3, int aEnumPlayerColorOrder4 )
	{
		GameManager.Instance.OnlineSetNewPlayerOrder( aNumberOfPlayers,
													  (NGameConstants.EPlayerColor)aEnumPlayerColorOrder1, (NGameConstants.EPlayerColor)aEnumPlayerColorOrder2,
													  (NGameConstants.EPlayerColor)aEnumPlayerColorOrder3, (NGameConstants.EPlayerColor)aEnumPlayerColorOrder4 );
	}




	public void N_ConfirmGoToPlayerOrderRandom()
	{
		if( ! CheckOnline() ) return;
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( ">>R>> Send RESET callback (" + Network.player.guid + ")" );
		CallCmdConfirmGoToPlayerOrderRandom( Network.player.guid );
	}
	[Command]
	void CmdConfirmGoToPlayerOrderRandom( string aClientId )
	{
		// Any peer may trigger this. The count is reset for the requester, then the player count
		// and order are drawn once on the server through MapNavigation.
		GeneralManager.Instance.ResetRpcCallbackCounter( aClientId, false );
		int chosenPlayerNumber;
		int chosenEnumPlayerColor1, chosenEnumPlayerColor2, chosenEnumPlayerColor3, chosenEnumPlayerColor4;
		MapNavigation.Instance.CalculateAndGetPlayerOrderRandom( out chosenPlayerNumber, out chosenEnumPlayerColor1, out chosenEnumPlayerColor2, out chosenEnumPlayerColor3, out chosenEnumPlayerColor4 );
		CallRpcConfirmGoToPlayerOrderRandom( chosenPlayerNumber, chosenEnumPlayerColor1, chosenEnumPlayerColor2, chosenEnumPlayerColor3, chosenEnumPlayerColor4 );
	}
	[ClientRpc]
	void RpcConfirmGoToPlayerOrderRandom( int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4 )
	{
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( "==R== RPC. " + Network.player.guid );
		// Unlike the other Rpcs here, the acknowledgement comes last, after the order is set and
		// the confirm step has run. The server therefore counts a client as ready only once it has
		// applied the order.
		MapNavigation.Instance.OnlineSetChosenPlayerOrderRandom(aPlayerNumber, (NGameConstants.EPlayerColor)aEnumPlayerColor1, (NGameConstants.EPlayerColor)aEnumPlayerColor2, (NGameConstants.EPlayerColor)aEnumPlayerColor3, (NGameConstants.EPlayerColor)aEnumPlayerColor4 );
		MapNavigation.Instance.L_ConfirmGoToPlayerOrderRandom();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback( Network.player.guid );
	}

	public void N_ConfirmFinishPlayerOrderRandom()
	{
		// Leaves early when CheckOnline fails. Otherwise the request carries this process's guid
		// to the server.
		if( ! CheckOnline() ) return;
		if( GeneralManager.Instance.Debug_PrintOnlineRpcRequests )
			Debug.Log( ">>R>> Send RESET callback (" + Network.player.guid + ")" );
		CallCmdConfirmFinishPlayerOrderRandom( Network.player.guid );
	}
}
