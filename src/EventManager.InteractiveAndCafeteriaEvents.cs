using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Class in charge of the events in the game. <br/> 
/// There 6 main categories of events: <br/> 
/// Standard <br/> 
/// Interactive A = skip turn <br/> 
/// Interactive B = 2 player events <br/> 
/// Interactive C = npc events <br/>
/// Cafeteria <br/> 
/// Weekends <br/> 
/// </summary>
public partial class EventManager : MonoBehaviour
{

  #region Functions

  #region FunctionsGeneralEventChoice

  /// <summary>
  /// Returns the event for an interactive turn of type B (2 players)<br/> 
  /// There are two players in each interactive turn, the player with most locked lovers (if 
  /// more than 1) always has the role written in the cards. If there are not 
  /// players with locked lovers, only one player has the role written in the cards. <br/> 
  /// The player that has the role written in the event cards is the one getting the lover 
  /// from the other player, the other player gets nothing.
  /// </summary>
  private int GetInteractive_B_Event(List<int>[] aSuitableEvents,
                                     ref NGameConstants.EPlayerColor aPlayerToPlay,
                                     ref NGameConstants.EPlayerColor aPlayerTarget,
                                     bool aUseOtherPlayerFor2P = false)
  {
    //Check error
    if (GameManager.Instance == null)
    {
      GeneralManager.Instance.LogToFileOrConsole("ERROR. GetInteractive_B_Event Function not supported if no GameManager",true);
      return LastStandardEvent + 1;
    }
    if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
    {
      return LastStandardEvent + 1;
    }
    
    //Find the priority list: 3 - 2 - 1 - 0
    List<int>[] lPrioritySuitableEvents;
    lPrioritySuitableEvents = new List<int>[3] { new List<int>(), new List<int>(), new List<int>() };

    //Calculate the one with most locked lovers
    List<string> lLoversPlayer = new List<string>();
    List<int> lCountLoversPlayer = new List<int>();
    List<List<NGameConstants.EPlayerColor>> lPlayerTargetLists = new List<List<NGameConstants.EPlayerColor>>();
    
    //Calculate loved of each player
    for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
    {
      string lLockedNpc = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.ActivePlayers[i]);
      if (lLockedNpc == string.Empty)
      {
        GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.", false, true);
        continue;
      }

      if (lLoversPlayer.Contains(lLockedNpc))
      {
        //Increase one
        lCountLoversPlayer[lLoversPlayer.IndexOf(lLockedNpc)]++;
      }
      else
      {
        //Register first one
        lLoversPlayer.Add(lLockedNpc);
        lCountLoversPlayer.Add(1);
        lPlayerTargetLists.Add(new List<NGameConstants.EPlayerColor>());
      }

      //Store in respective list
      lPlayerTargetLists[lLoversPlayer.IndexOf(lLockedNpc)].Add(GameManager.Instance.ActivePlayers[i]);
    }

    //Loop of the size of the active players and find the npcs that have most lovers
    List<string> lLoverPlayerRears = new List<string>();
    for (int i = 4; i >= 1; i--)
    {
      if (lCountLoversPlayer.Contains(i))
      {
        //Add all lovers with this amount
        for (int j = 0; j < lCountLoversPlayer.Count; j++)
        {
          if (lCountLoversPlayer[j] == i && !lLoverPlayerRears.Contains(lLoversPlayer[j]))
          {
            lLoverPlayerRears.Add(lLoversPlayer[j]);
          }
        }

        break;
      }
    }

    //Check there is at least one locked lover of some player
    if (lLoverPlayerRears.Count <= 0)
    { 
      GeneralManager.Instance.LogToFileOrConsole("ERROR. Could not find any locked lover.", true);

      //Log error and return anything
      aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
      aPlayerTarget = GameManager.Instance.ActivePlayers[0];

      return LastStandardEvent + 1;
    }

    //Choose the priority player
    string lPriorityNpc = lLoverPlayerRears[UnityEngine.Random.Range(0, lLoverPlayerRears.Count)];
    List<NGameConstants.EPlayerColor> lPriorityPlayerArray = lPlayerTargetLists[lLoversPlayer.IndexOf(lPriorityNpc)];

    //Find the players to play
    if (!aUseOtherPlayerFor2P)
    {
      //Set the target player
      aPlayerTarget = lPriorityPlayerArray[UnityEngine.Random.Range(0, lPriorityPlayerArray.Count)];
      lPriorityPlayerArray.Remove(aPlayerTarget);
      
      //Set the rest to play the event
      //Check if there are no more targets for the event
      if (lPriorityPlayerArray.Count >= GameManager.Instance.ActivePlayers.Count - 1)
      {
        //Choose one rand from the priority lits
        aPlayerToPlay = lPriorityPlayerArray[UnityEngine.Random.Range(0, lPriorityPlayerArray.Count)];
      }
      else
      {
        //Choose the next in the list, player from the priority list can not be selected
        aPlayerToPlay = (NGameConstants.EPlayerColor)((int)aPlayerTarget + 1);
        for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
        {
          if (!lPriorityPlayerArray.Contains(GameManager.Instance.ActivePlayers[i]) &&
              GameManager.Instance.ActivePlayers[i] != aPlayerTarget)
          {
            aPlayerToPlay = GameManager.Instance.ActivePlayers[i];
            break;
          }
        }
      }
    }
    else
    {
      //First the target, its the one that has not changed yet from the previous 2p
      aPlayerTarget = mInteractive_PreviousPlayerToPlay2P;
      //Do not care about preference
      for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
      {
        if (GameManager.Instance.ActivePlayers[i] != aPlayerTarget)
        {
          aPlayerToPlay = GameManager.Instance.ActivePlayers[i];
          break;
        }
      }
    }

    //Check events and occurrences in priority lists
    for (int j = 0; j < 3; j++)
    {
      for (int i = 0; i < aSuitableEvents[j].Count; i++)
      {
        //Make sure it is of the right type (for further development)
        if (Events[aSuitableEvents[j][i]].EventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm)
        {
          List<string> lLoversInEvent = GetAllLoversForEvent(aSuitableEvents[j][i]);
          
          //Always the priority will be in index 0
          if (lLoversInEvent[0] == lPriorityNpc) 
          {
            //Add it to the respective priority list
            lPrioritySuitableEvents[j].Add(aSuitableEvents[j][i]);
          }
        }
      }
    }

    //Check that at least there is one suitable event between the priorities
    if (lPrioritySuitableEvents[0].Count == 0 && 
        lPrioritySuitableEvents[1].Count == 0 && 
        lPrioritySuitableEvents[2].Count == 0)
    { 
      GeneralManager.Instance.LogToFileOrConsole("Interactive B event " + GameManager.Instance.CurrentTurn + ": No suitable event found!!!", false, true);
      //Log and return anything
      aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
      aPlayerTarget = GameManager.Instance.ActivePlayers[0];
      
      return LastStandardEvent + 1;
    }

    //Check the more tags rule
    CheckMoreTagsRule(ref lPrioritySuitableEvents);

    //Get the suitable event from the priorities
    int lEventChosen = GetSuitableEventFromPriorities(lPrioritySuitableEvents, NGameConstants.EEventType.Interactive_B_HelpOrHarm);

    //Log if needed
    if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
    {
      GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose Interactive B: " + Events[lEventChosen].EventName);
    }

    //Return event
    return lEventChosen;
  }

  /// <summary>
  /// Returns the event for an interactive turn of type C (3 players)<br/> 
  /// The player with most locked lovers (if more than 1) always has the role written in the 
  /// cards, the other two players are chosen based on the 
  /// number of locked lovers. If at least one Npc has more than 2 locked lovers those are 
  /// the targets players, otherwise it's the one with most lovers locked. <br/> 
  /// The player that has the role written in the event cards makes the two npcs it has to 
  /// decide to change the stats of the player.
  /// </summary>
  private int GetInteractive_C_Event(List<int>[] aSuitableEvents, 
                                     ref NGameConstants.EPlayerColor aPlayerToPlay,
                                     ref NGameConstants.EPlayerColor aPlayerTarget1,
                                     ref NGameConstants.EPlayerColor aPlayerTarget2)
  {
    //Check error
    if (GameManager.Instance == null)
    {
      GeneralManager.Instance.LogToFileOrConsole("ERROR. GetInteractive_C_Event Function not supported if no GameManager", true);
      return LastStandardEvent + 1;
    }
    if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
    {
      return LastStandardEvent + 1;
    }
    
    //Find the priority list: 3 - 2 - 1 - 0
    List<int>[] lPrioritySuitableEvents;
    lPrioritySuitableEvents = new List<int>[3] { new List<int>(), new List<int>(), new List<int>() };

    //Calculate the one with most locked lovers
    List<string> lLoversPlayer = new List<string>();
    List<int> lCountLoversPlayer = new List<int>();
    List<List<NGameConstants.EPlayerColor>> lPlayerTargetLists = new List<List<NGameConstants.EPlayerColor>>();
    
    //Calculate loved of each player
    for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
    {
      string lLockedNpc = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.ActivePlayers[i]);
      if (lLockedNpc == string.Empty)
      {
        GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.", false, true);
        continue;
      }

      if (lLoversPlayer.Contains(lLockedNpc))
      {
        //Increase one
        lCountLoversPlayer[lLoversPlayer.IndexOf(lLockedNpc)]++;
      }
      else
      {
        //Register first one
        lLoversPlayer.Add(lLockedNpc);
        lCountLoversPlayer.Add(1);
        lPlayerTargetLists.Add(new List<NGameConstants.EPlayerColor>());
      }

      //Store in respective list
      lPlayerTargetLists[lLoversPlayer.IndexOf(lLockedNpc)].Add(GameManager.Instance.ActivePlayers[i]);
    }
    
    //Loop of the size of the active players and find the npcs that is biggest
    int lMaxLoverAmount = 0;
    List<string> lLoverPlayerRears = new List<string>();
    for (int i = 4; i >= 1; i--)
    {
      if (lCountLoversPlayer.Contains(i))
      {
        lMaxLoverAmount = i;

        //Add all lovers with this amount
        for (int j = 0; j < lCountLoversPlayer.Count; j++)
        {
          if (lCountLoversPlayer[j] == i && !lLoverPlayerRears.Contains(lLoversPlayer[j]))
          {
            lLoverPlayerRears.Add(lLoversPlayer[j]);
          }
        }

        break;
      }
    }

    //Check there is at least one locked lover of some player
    if (lLoverPlayerRears.Count <= 0)
    { 
      GeneralManager.Instance.LogToFileOrConsole("ERROR. Could not find any locked lover.", true);

      //Log error and return anything
      aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
      aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
      aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];

      return LastStandardEvent + 1;
    }

    //Choose the priority player
    string lPriorityNpc = lLoverPlayerRears[UnityEngine.Random.Range(0, lLoverPlayerRears.Count)];
    
    //Check events and occurrences in priority lists
    for (int j = 0; j < 3; j++)
    {
      for (int i = 0; i < aSuitableEvents[j].Count; i++)
      {
        //Make sure it is of the right type (for further development)
        if (Events[aSuitableEvents[j][i]].EventType == NGameConstants.EEventType.Interactive_C_OtherPlayersStats)
        {
          List<string> lLoversInEvent = GetAllLoversForEvent(aSuitableEvents[j][i]);
          
          if (lLoversInEvent.Contains(lPriorityNpc)) 
          {
            //Add it to the respective priority list
            lPrioritySuitableEvents[j].Add(aSuitableEvents[j][i]);
          }
        }
      }
    }

    //Check that at least there is one suitable event between the priorities
    if (lPrioritySuitableEvents[0].Count == 0 && 
        lPrioritySuitableEvents[1].Count == 0 && 
        lPrioritySuitableEvents[2].Count == 0)
    { 
      GeneralManager.Instance.LogToFileOrConsole("Interactive C event " + GameManager.Instance.CurrentTurn + ": No suitable event found!!! Npc chosen: " + 
                                                 lPriorityNpc + ".", false, true);
      //Log and return anything
      aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
      aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
      aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
      
      return LastStandardEvent + 1;
    }

    //Calculate the event
    int lEventChosen = LastStandardEvent + 1;

    //Calculate the two targets if at least one has more than 2 lovers for sure
    if (lMaxLoverAmount >= 3)
    {
      //Check the more tags rule
      CheckMoreTagsRule(ref lPrioritySuitableEvents);

      lEventChosen = GetSuitableEventFromPriorities(lPrioritySuitableEvents, NGameConstants.EEventType.Interactive_C_OtherPlayersStats);

      List<NGameConstants.EPlayerColor> lLoveMoreInList = lPlayerTargetLists[lLoversPlayer.IndexOf(lPriorityNpc)];

      //Choose targets
      aPlayerToPlay = lLoveMoreInList[UnityEngine.Random.Range(0, lLoveMoreInList.Count)];
      lLoveMoreInList.Remove(aPlayerToPlay);
      aPlayerTarget1 = lLoveMoreInList[UnityEngine.Random.Range(0, lLoveMoreInList.Count)];
      lLoveMoreInList.Remove(aPlayerTarget1);
      aPlayerTarget2 = lLoveMoreInList[UnityEngine.Random.Range(0, lLoveMoreInList.Count)];
    }
    else if (lMaxLoverAmount == 2)
    {
      //There are 2 players that love more twice
      List<NGameConstants.EPlayerColor> lTwoLovers = lPlayerTargetLists[lLoversPlayer.IndexOf(lPriorityNpc)];

      //Choose them
      aPlayerTarget1 = lTwoLovers[UnityEngine.Random.Range(0, lTwoLovers.Count)];
      lTwoLovers.Remove(aPlayerTarget1);
      aPlayerTarget2 = lTwoLovers[UnityEngine.Random.Range(0, lTwoLovers.Count)];

      //Find the other player
      for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
      {
        if (GameManager.Instance.ActivePlayers[i] != aPlayerTarget1 && 
            GameManager.Instance.ActivePlayers[i] != aPlayerTarget2)
        {
          aPlayerToPlay = GameManager.Instance.ActivePlayers[i];
          break;
        }
      }

      //Now get the npc this player loves
      string lLovedPlayerIs = GameManager.Instance.GetPlayerLockedInterest(aPlayerToPlay);
      if (lLovedPlayerIs == string.Empty)
      {
        GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.", false, true);

        //Log and return anything
        aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
        aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
        aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
      
        return LastStandardEvent + 1;
      }

      //Find the events with the two targets loving the player
      List<int>[] lPriorityOccurrences = new List<int>[3] { new List<int>(), new List<int>(), new List<int>() };
      for (int j = 0; j < 3; j++)
      {
        for (int i = 0; i < lPrioritySuitableEvents[j].Count; i++)
        {
          //Check occurrences
          List<string> lLoversInEvent = GetAllLoversForEvent(lPrioritySuitableEvents[j][i]);
        
          if (lLoversInEvent.Contains(lLovedPlayerIs)) 
          {
            //Add it to the respective priority list
            lPriorityOccurrences[j].Add(lPrioritySuitableEvents[j][i]);
          }
        }
      }

      //Check whether priority list is suitable
      if (lPriorityOccurrences[0].Count == 0 && 
          lPriorityOccurrences[1].Count == 0 && 
          lPriorityOccurrences[2].Count == 0)
      {
        //If not suitable, the priority were the two targets with most love, suitable event was the most priority before think for one other way
        //Check the more tags rule
        CheckMoreTagsRule(ref lPrioritySuitableEvents);

        //Uses the targets that love the priority
        lEventChosen = GetSuitableEventFromPriorities(lPrioritySuitableEvents, NGameConstants.EEventType.Interactive_C_OtherPlayersStats);
      }
      else
      {
        //If is suitable, is in this order for the selection

        //Check the more tags rule
        CheckMoreTagsRule(ref lPriorityOccurrences);

        //Get the event for the priority of the targets that loves some npc
        lEventChosen = GetSuitableEventFromPriorities(lPriorityOccurrences, NGameConstants.EEventType.Interactive_C_OtherPlayersStats);
      }
    }
    else
    {
      //There is only one player that loves more once
      aPlayerTarget1 = lPlayerTargetLists[lLoversPlayer.IndexOf(lPriorityNpc)][0];
      
      //Find other player
      for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
      {
        if (GameManager.Instance.ActivePlayers[i] != aPlayerTarget1)
        {
          aPlayerTarget2 = GameManager.Instance.ActivePlayers[i];
          break;
        }
      }

      //Now get the npc this player loves
      string lLovedPlayerIs = GameManager.Instance.GetPlayerLockedInterest(aPlayerTarget2);
      if (lLovedPlayerIs == string.Empty)
      {
        GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.", false, true);

        //Log and return anything
        aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
        aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
        aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
      
        return LastStandardEvent + 1;
      }

      //Find the events with the two target loving the player
      List<int>[] lPriorityOccurrences = new List<int>[3] { new List<int>(), new List<int>(), new List<int>() };
      for (int j = 0; j < 3; j++)
      {
        for (int i = 0; i < lPrioritySuitableEvents[j].Count; i++)
        {
          //Check occurrences
          List<string> lLoversInEvent = GetAllLoversForEvent(lPrioritySuitableEvents[j][i]);
        
          if (lLoversInEvent.Contains(lLovedPlayerIs)) 
          {
            //Add it to the respective priority list
            lPriorityOccurrences[j].Add(lPrioritySuitableEvents[j][i]);
          }
        }
      }

      //Find the player to play
      for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
      {
        if (GameManager.Instance.ActivePlayers[i] != aPlayerTarget1 &&
            GameManager.Instance.ActivePlayers[i] != aPlayerTarget2)
        {
          aPlayerToPlay = GameManager.Instance.ActivePlayers[i];
          break;
        }
      }

      //Check whether priority list is suitable
      if (lPriorityOccurrences[0].Count == 0 && 
          lPriorityOccurrences[1].Count == 0 && 
          lPriorityOccurrences[2].Count == 0)
      {
        //If not suitable, the priority was the target that loves more or less one player
        //Check the more tags rule
        CheckMoreTagsRule(ref lPrioritySuitableEvents);

        //Choose from the priority events
        lEventChosen = GetSuitableEventFromPriorities(lPrioritySuitableEvents, NGameConstants.EEventType.Interactive_C_OtherPlayersStats);
      }
      else
      {
        //If it is suitable, is in the order for the selection
        //Getting the neutral player now

        //Get the npc the neutral player loves
        string lNeutralPlayerLoves = GameManager.Instance.GetPlayerLockedInterest(aPlayerToPlay);
        if (lNeutralPlayerLoves == string.Empty)
        {
          GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.", false, true);

          //Log and return anything
          aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
          aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
          aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
      
          return LastStandardEvent + 1;
        }

        //Find the events with both the priorities and the neutral player participating
        List<int>[] lPriorNeutralOccurrences = new List<int>[3] { new List<int>(), new List<int>(), new List<int>() };
        for (int j = 0; j < 3; j++)
        {
          for (int i = 0; i < lPriorityOccurrences[j].Count; i++)
          {
            //Check occurrences
            List<string> lLoversInEvent = GetAllLoversForEvent(lPriorityOccurrences[j][i]);
        
            if (lLoversInEvent.Contains(lNeutralPlayerLoves)) 
            {
              //Add it to the respective priority list
              lPriorNeutralOccurrences[j].Add(lPriorityOccurrences[j][i]);
            }
          }
        }

        //Check whether priority - neutral list is suitable
        if (lPriorNeutralOccurrences[0].Count == 0 && 
            lPriorNeutralOccurrences[1].Count == 0 && 
            lPriorNeutralOccurrences[2].Count == 0)
        {
          //If not suitable, is in the order for the priority list, already checked
          //Check the more tags rule
          CheckMoreTagsRule(ref lPriorityOccurrences);

          //Uses the priority list chosen
          lEventChosen = GetSuitableEventFromPriorities(lPriorityOccurrences, NGameConstants.EEventType.Interactive_C_OtherPlayersStats);
        }
        else
        {
          //If is suitable, is in this order for the selection
          //Check the more tags rule
          CheckMoreTagsRule(ref lPriorNeutralOccurrences);

          //Uses the more suitable
          lEventChosen = GetSuitableEventFromPriorities(lPriorNeutralOccurrences, NGameConstants.EEventType.Interactive_C_OtherPlayersStats);
        }
      }
    }
    
    //Log if needed
    if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
    {
      GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose Interactive C: " + Events[lEventChosen].EventName);
    }

    //Return event
    return lEventChosen;
  }

  /// <summary>Gets a suitable event from the priority lists</summary>
  private int GetSuitableEventFromPriorities(List<int>[] aPrioritiesLists, NGameConstants.EEventType aEventTypeToChoose)
  {
    if (aPrioritiesLists == null || aPrioritiesLists.Length <= 0)
    {
      return LastStandardEvent + 1; 
    }

    for (int i = 0; i < 3; i++)
    {
      if (aPrioritiesLists[i].Count > 0)
      {
        //Interactive events and items have no stat constraints
        if (aEventTypeToChoose == NGameConstants.EEventType.Interactive_A_ChoosePlayer ||
            aEventTypeToChoose == NGameConstants.EEventType.Interactive_B_HelpOrHarm ||
            aEventTypeToChoose == NGameConstants.EEventType.Interactive_C_OtherPlayersStats ||
            aEventTypeToChoose == NGameConstants.EEventType.Item)
        {
          return aPrioritiesLists[i][UnityEngine.Random.Range(0, aPrioritiesLists[i].Count)];
        }
        else
        {
          //Regular players (can fail in searching now)
          //First, get those that fulfil the stats
          List<int> lFulfilStats = new List<int>();
          for (int j = 0; j < aPrioritiesLists[i].Count; j++)
          {
            if (DoesPlayerFulfilAnyStatChoice(GameManager.Instance.CurrentPlayerColor, aPrioritiesLists[i][j]))
            {
              lFulfilStats.Add(aPrioritiesLists[i][j]);
            }
          }

          //Return it or the one chosen (non failure in searching now is OK)
          if (lFulfilStats.Count > 0) 
          {
            return lFulfilStats[UnityEngine.Random.Range(0, lFulfilStats.Count)];
          }

          return aPrioritiesLists[i][UnityEngine.Random.Range(0, aPrioritiesLists[i].Count)];
        }
      }
    }

    return LastStandardEvent + 1;
  }

  /// <summary>Verifies whether a player fulfills either of the event option's stats requirements</summary>
  private bool DoesPlayerFulfilAnyStatChoice(NGameConstants.EPlayerColor aPlayer, int aEventIndex)
  {
    int lThreshold = GameManager.Instance.StatThresholds[GameManager.Instance.CurrentTurn];
    return (StatsManager.Instance.GetStatInt(aPlayer, Events[aEventIndex].StatRequired_Option1) >= lThreshold ||
            StatsManager.Instance.GetStatInt(aPlayer, Events[aEventIndex].StatRequired_Option2) >= lThreshold);
  }

  /// <summary>
  /// Checks if a more tag rule should be applied. <br/> 
  /// The list ref passed will be of 3 lists of indices: [max priority - priority - min priority]. <br/> 
  /// For every priority that has events with a more tag, that priority list is replaced 
  /// by those events only. <br/> 
  /// If no priority has a more tag rule, then no change is applied to the original lists.
  /// </summary>
  /// <param name="aIndicesToCheck">A ref to the array of three lists to check</param>
  private void CheckMoreTagsRule(ref List<int>[] aIndicesToCheck)
  {
    if (aIndicesToCheck == null || aIndicesToCheck.Length <= 0)
    {
      return;
    }

    if (mMoreTags != null && mMoreTags.Count > 0 && UnityEngine.Random.value < NGameConstants.GameConstants.MoreTagsChance)
    {
      //Create a new copy with only more events on it
      List<int>[] lNewPriorityEvents = new List<int>[3] { new List<int>(), new List<int>(), new List<int>() };

      //Iterate
      for (int j = 0; j < 3; j++)
      {
        for (int i = 0; i < aIndicesToCheck[j].Count; i++)
        {
          //Check character tags
          for (int k = 0; k < Events[aIndicesToCheck[j][i]].CharacterTags.Length; k++)
          {
            if (mMoreTags.Contains(Events[aIndicesToCheck[j][i]].CharacterTags[k]))
            {
              lNewPriorityEvents[j].Add(aIndicesToCheck[j][i]);
            }
          }

          //Check topic tags
          for (int k = 0; k < Events[aIndicesToCheck[j][i]].TopicTags.Length; k++)
          {
            if (mMoreTags.Contains(Events[aIndicesToCheck[j][i]].TopicTags[k]))
            {
              lNewPriorityEvents[j].Add(aIndicesToCheck[j][i]);
            }
          }

          //Check argument tags
          for (int k = 0; k < Events[aIndicesToCheck[j][i]].ArgumentTags.Length; k++)
          {
            if (mMoreTags.Contains(Events[aIndicesToCheck[j][i]].ArgumentTags[k]))
            {
              lNewPriorityEvents[j].Add(aIndicesToCheck[j][i]);
            }
          }
        }
      }

      //Change lists for another, if a priority has events available only
      for (int i = 0; i < 3; i++)
      {
        if (lNewPriorityEvents[i].Count > 0)
        {
          aIndicesToCheck[i].Clear();
          for (int j = 0; j < lNewPriorityEvents[i].Count; j++)
          {
            aIndicesToCheck[i].Add(lNewPriorityEvents[i][j]);
          }
        }
      }
    }
  }

  #endregion

  #region FunctionsCafeteria

  /// <summary>
  /// Returns the events for the cafeteria turn on each of the 4 tables<br/> 
  /// Three tables get an event with main npcs, the fourth one gets an event with a minor 
  /// npc not already used. It returns the list of speakers for each table.
  /// </summary>
  public void CalculateCafeteriaEventsForThisTurn(out int[] aTablesEvents, out List<List<string>> aSpeakersPerTable)
  {
    //Initialize return events
    aTablesEvents = new int[4];
    aTablesEvents[0] = LastStandardEvent + 1; //Invalid event, means there was an error
    aTablesEvents[1] = LastStandardEvent + 1;
    aTablesEvents[2] = LastStandardEvent + 1;
    aTablesEvents[3] = LastStandardEvent + 1;
    
    aSpeakersPerTable = new List<List<string>>();
    
    //Find the proper events
    List<int> lSuitableEvents = new List<int>();
    
    for (int i = LastStandardEvent + 1; i < Events.Length; i++)
    {
      if (Events[i].EventType == NGameConstants.EEventType.Cafeteria && IsEventSuitableForPlaying(i, true))
      {
        lSuitableEvents.Add(i);
      }
    }

    //Check there is at least one suitable event
    if (lSuitableEvents.Count == 0)
    { 
      GeneralManager.Instance.LogToFileOrConsole("Cafeteria turn: No suitable cafeteria event found!!!", false, true);

      //Log and return anything
      aSpeakersPerTable.Add(null);
      aSpeakersPerTable.Add(null);
      aSpeakersPerTable.Add(null);
      aSpeakersPerTable.Add(null);

      return;
    }

    //Put the events with main npcs into another list
    //Find the speakers in events with main npcs
    List<int> lEventsWithMainNpcs = new List<int>();
    List<List<string>> lMainNpcsEventsSpeakers = new List<List<string>>();
    
    for (int i = lSuitableEvents.Count - 1; i >= 0; i--)
    {
      //Get the main npcs
      if (GetAllLoversForEvent(lSuitableEvents[i]).Count > 0)
      {
        lEventsWithMainNpcs.Add(lSuitableEvents[i]);
        lMainNpcsEventsSpeakers.Add(GetAllSpeakersForEvent(lSuitableEvents[i], true));
        lSuitableEvents.RemoveAt(i);
      }
    }

    //Add the events in the first instance on each table (event with main npcs have priority)
    int lIndex = 0;
    do
    {
      //Check the events in the main npcs list are in the proper range
      if (lMainNpcsEventsSpeakers.Count > 0)
      {
        for (int i = lMainNpcsEventsSpeakers.Count - 1; i >= 0; i--)
        {
          bool lRemoved = false;
          if (lMainNpcsEventsSpeakers[i].Count >= 4)
          {
            GeneralManager.Instance.LogToFileOrConsole("Cafeteria event with +4 speakers! " + Events[lEventsWithMainNpcs[i]].EventName, false, true);
            lEventsWithMainNpcs.RemoveAt(i);
            lMainNpcsEventsSpeakers.RemoveAt(i);
          }
          else
          {
            for (int j = 0; j < aSpeakersPerTable.Count; j++)
            {
              if (aSpeakersPerTable[j] != null)
              {
                for (int k = 0; k < aSpeakersPerTable[j].Count; k++)
                {
                  if (lMainNpcsEventsSpeakers[i].Contains(aSpeakersPerTable[j][k]))
                  {
                    lEventsWithMainNpcs.RemoveAt(i);
                    lMainNpcsEventsSpeakers.RemoveAt(i);
                    lRemoved = true;
                    break;
                  }
                }

                //Stop once the event was removed
                if (lRemoved)
                {
                  break;
                }
              }
            }
          }
        }
      }

      if (lEventsWithMainNpcs.Count == 0)
      {
        GeneralManager.Instance.LogToFileOrConsole("ERROR! No suitable cafeteria event found!!!", false, true);

        //Log and return
        while (aSpeakersPerTable.Count < 4)
        {
          aSpeakersPerTable.Add(null);
        }
        return;
      }

      int lRandomIndex = UnityEngine.Random.Range(0, lEventsWithMainNpcs.Count);
      int lNewEvent = lEventsWithMainNpcs[lRandomIndex];

      if (lNewEvent == LastStandardEvent + 1)
      {
        GeneralManager.Instance.LogToFileOrConsole("ERROR! No suitable cafeteria event found!!!", false, true);
      }
      
      //Add event
      aTablesEvents[lIndex] = lNewEvent;
      lIndex++;
      
      //Add speakers
      aSpeakersPerTable.Add(lMainNpcsEventsSpeakers[lRandomIndex]);

      //Check if all tables are assigned
      if (lIndex >= 3)
      {
        //We are done, go local with tables events
        break;
      }

      //Keep the list for the other tables, so don't refill the lists because we need more
      lEventsWithMainNpcs.RemoveAt(lRandomIndex);
      lMainNpcsEventsSpeakers.RemoveAt(lRandomIndex);
    } while (lIndex < 3 && lEventsWithMainNpcs.Count > 0); //End do while

    //Find all events available after the first assignation
    for (int i = lSuitableEvents.Count - 1; i >= 0; i--)
    {
      //Get the main npcs
      List<string> lAllSpeakers = GetAllSpeakersForEvent(lSuitableEvents[i], true);
      if (lAllSpeakers.Count > 0)
      {
        bool lRemoved = false;
        for (int j = 0; j < aSpeakersPerTable.Count; j++)
        {
          for (int k = 0; k < aSpeakersPerTable[j].Count; k++)
          {
            if (lAllSpeakers.Contains(aSpeakersPerTable[j][k]))
            {
              lSuitableEvents.RemoveAt(i);
              lRemoved = true;
              break;
            }
          }

          //Stop once the event was removed
          if (lRemoved)
          {
            break;
          }
        }
      }
    }

    //Complete the last table with an event of a minor npc not used yet
    List<string> lRemainingMinorNpcs = GetRemainingMinorNpcs(aSpeakersPerTable);

    if (lRemainingMinorNpcs == null)
    {
      GeneralManager.Instance.LogToFileOrConsole("ERROR! Minor npc event not found.",true);

      //Log and return as if the rest of the tables assigned tables have events without enough npcs
      aTablesEvents[lIndex] = LastStandardEvent + 1;
      aSpeakersPerTable.Add(null);
      
      return;
    }

    //Shuffle list of minor npcs
    int lCount = lRemainingMinorNpcs.Count;
    while (lCount > 1)
    {
      lCount--;
      int lNextRandom = UnityEngine.Random.Range(0, lCount + 1);
      string lTempNPC = lRemainingMinorNpcs[lNextRandom];
      lRemainingMinorNpcs[lNextRandom] = lRemainingMinorNpcs[lCount];
      lRemainingMinorNpcs[lCount] = lTempNPC;
    }

    //Shuffle the list of the rest of the events
    lCount = lSuitableEvents.Count;
    while (lCount > 1)
    {
      lCount--;
      int lNextRandom = UnityEngine.Random.Range(0, lCount + 1);
      int lTempNPC = lSuitableEvents[lNextRandom];
      lSuitableEvents[lNextRandom] = lSuitableEvents[lCount];
      lSuitableEvents[lCount] = lTempNPC;
    }

    //Find the first event of any of the minor npcs
    int lEventIndex = -1;
    int lMinorNpcIndex = -1;
    for (int i = 0; i < lRemainingMinorNpcs.Count; i++)
    {
      for (int j = 0; j < lSuitableEvents.Count; j++)
      {
        List<string> lAllSpeakers = GetAllSpeakersForEvent(lSuitableEvents[j], true);
        if (lAllSpeakers.Count > 0 && lAllSpeakers.Contains(lRemainingMinorNpcs[i]))
        {
          lEventIndex = lSuitableEvents[j];
          lMinorNpcIndex = i;

          break;
        }
      }

      if (lEventIndex != -1)
      {
        break;
      }
    }

    //Check for errors
    if (lEventIndex == -1)
    { 
      GeneralManager.Instance.LogToFileOrConsole("Cafeteria turn: No suitable cafeteria event found!!!", false, true);

      //Log and return anything
      aTablesEvents[lIndex] = LastStandardEvent + 1; //Invalid event, means there was an error
      aSpeakersPerTable.Add(null);

      return;
    }
    
    //Sanity check
    if (lEventIndex == (LastStandardEvent + 1))
    {
      GeneralManager.Instance.LogToFileOrConsole("ERROR! No suitable cafeteria event found!!!", false, true);
    }

    //Add the event and speakers
    aTablesEvents[lIndex] = lEventIndex;

    List<string> lNpcChosen = new List<string>();
    lNpcChosen.Add(lRemainingMinorNpcs[lMinorNpcIndex]);

    aSpeakersPerTable.Add(lNpcChosen);
  }

  /// <summary>Set the events sent via RPC</summary>
  public void OnlineSetCafeteriaEventsForThisTurn(int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event)
  {
    mCafeteriaEventsChosenForThisTurn.Clear();
    //Set the events chosen
    if (aTable1Event != -1)
    {
      mCafeteriaEventsChosenForThisTurn.Add(1 /*Table1*/, aTable1Event);
    }
    if (aTable2Event != -1)
    {
      mCafeteriaEventsChosenForThisTurn.Add(2 /*Table2*/, aTable2Event);
    }
    if (aTable3Event != -1)
    {
      mCafeteriaEventsChosenForThisTurn.Add(3 /*Table3*/, aTable3Event);
    }
    if (aTable4Event != -1)
    {
      mCafeteriaEventsChosenForThisTurn.Add(4 /*Table4*/, aTable4Event);
    }
    if (aTable5Event != -1)
    {
      mCafeteriaEventsChosenForThisTurn.Add(5 /*Table5*/, aTable5Event);
    }
  }

  #endregion

  /// <summary>Checks that the server for this instance of the game, calculates events weekend or sends the RPC to calculate it</summary>
  public void ChooseInteractiveWeekend()
  {
    if (GeneralManager.Instance.LocalOnlinePlayer != null)
    {
      GeneralManager.Instance.LocalOnlinePlayer.N_ChooseInteractiveWeekend(Network.player.guid);
    }
    else
    {
      //Offline calculation
      OfflineCalculateAndSetInteractiveWeekend();
    }
  }

  #endregion //Functions
}
