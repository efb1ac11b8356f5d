/*
 * Shows the PvP leaderboard in a popup as a sliding window over a fixed pool of MaxItems row
 * objects, built once from a template. Opening the popup subscribes to scroll events and loads the
 * first page; scrolling near either end with movement in that direction loads QuerySize more rows
 * above or below. New rows shift the pool so the oldest rows on the far side drop out, and the
 * content is moved so the rows already visible stay in place. topIndex and bottomIndex track which
 * server rows the pool holds, and the two RequestStatus fields keep one request per direction in
 * flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORBERIO.Network;
using UnityEngine;
using DisableLogging;
using I2.Loc;

public class LeaderboardPopup : WoodPopup
{
    private enum Mode
    {
        Tournament,
        AllTime
    }

    /// <summary>
    /// Idle allows a request in that direction and Pending means one is in flight. Requested blocks
    /// that direction after a short page or a failure, until a request in the other direction sets
    /// it back to Idle.
    /// </summary>
    private enum RequestStatus
    {
        Idle,
        Pending,
        Requested
    }

    private const float ItemHeight = 40f;

    private List<PlayerRankInfo> playerRanks = new List<PlayerRankInfo>();
    public PlayerRankInfo MyRank;
    public PlayerRankInfo RankTemplate;
    public tk2dUIScrollableArea ScrollArea;
    public GameObject Content;
    private Mode leaderboardMode;
    private RequestStatus topRequest = RequestStatus.Idle;
    private RequestStatus bottomRequest = RequestStatus.Idle;
    /// <summary>
    /// Server offset of the row shown in the first pool slot; zero means nothing is left above.
    /// </summary>
    private int topIndex;
    /// <summary>
    /// Server offset passed as pageIndex for the next load below; moves in step with topIndex.
    /// </summary>
    private int bottomIndex;
    private float lastScrollValue;

    /// <summary>
    /// Rows asked for per scroll load; Awake requires it to be no larger than MaxItems so a full
    /// page fits in the pool.
    /// </summary>
    public int QuerySize = 10;

    /// <summary>
    /// Size of the row pool, which is also how many rows the first load asks for.
    /// </summary>
    public int MaxItems = 50;

    public float InsertTopThreashold = 0.2f; //Scroll value to call top

    public float InsertBottomThreashold = 0.8f; //Scroll value to call bottom

    protected override void Awake()
    {
        base.Awake();
        if (QuerySize > MaxItems)
            throw new System.Exception("LeaderboardPopup QuerySize(" + QuerySize + ") is larger than MaxItem(" + MaxItems + ")");

        // The template is only cloned, so it is hidden and only the clones show.
        RankTemplate.gameObject.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();

        ScrollArea.ContentLength = 0f;
        for (int i = 0; i < MaxItems; i++)
        {
            GameObject obj = GameObject.Instantiate(RankTemplate.gameObject) as GameObject;
            obj.transform.parent = RankTemplate.transform.parent;
            // Each clone sits ItemHeight lower than the one before, so clone 3 is 120 units below
            // the template.
            obj.transform.localPosition = new Vector3(RankTemplate.transform.localPosition.x, RankTemplate.transform.localPosition.y - (LeaderboardPopup.ItemHeight * i), -1);
            PlayerRankInfo newRank = obj.GetComponent<PlayerRankInfo>();
            playerRanks.Add(newRank);
        }
    }

    public override void OpenPopup()
    {
        base.OpenPopup();
        // ClosePopup removes this handler again, so reopening does not add it twice.
        ScrollArea.OnScroll += ScrollMove;
        bottomRequest =  RequestStatus.Idle;
        OpenTournament();
        RequestRankStart();
    }

    public override void ClosePopup()
    {
        ScrollArea.OnScroll -= ScrollMove;
        BanditsSingleton<CurrencyPanel>.Instance.ShowPanel(BanditsSingleton<ResourceDataManager>.Instance.TokenID, BanditsSingleton<ResourceDataManager>.Instance.GoldID);
        base.ClosePopup();
    }

    private void OpenTournament()
    {
        leaderboardMode = Mode.Tournament;
    }

    private void OpenAllTime()
    {
        leaderboardMode = Mode.AllTime;
    }

    private void ScrollMove(tk2dUIScrollableArea scrollArea)
    {
        // Until the first load has made a row active there is nothing to scroll, so no paging
        // requests are sent.
        if (playerRanks.Find(x => x.gameObject.activeSelf == true) == null)
            return;
        
        // Loads only while moving toward an edge, so resting near it does not keep sending
        // requests.
        if (scrollArea.Value < InsertTopThreashold && scrollArea.Value < lastScrollValue)
        {
            RequestRankTop();

        }
        if (scrollArea.Value > InsertBottomThreashold && scrollArea.Value > lastScrollValue)
        {
            RequestRankBottom();
        }
        
        lastScrollValue = scrollArea.Value; 
    }
    
    private void RequestRankStart()
    {
        topIndex = 0;
        bottomIndex = playerRanks.Count;

        Hashtable args = new Hashtable();
        args["pageIndex"] = 0;
        args["pageSize"] = playerRanks.Count; 
        // The last element of the returned data is the player's own rank; every entry before it is
        // a leaderboard row.
        NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.SendAuthenticatedRequest("pvp/leaderboard", args, delegate(LGServerCommunication.LGResponse serverResponse) 
        {
            if (serverResponse.Success)
            {
                ArrayList ranks = serverResponse.Object["data"] as ArrayList;
                int requestSize = ranks.Count;

                // ranks.Count includes the player's own entry, so this equals the number of
                // leaderboard rows received, which is the offset of the next row below.
                bottomIndex = requestSize - 1; 

                //Setup ranks..
                for ( int r = 0; r < playerRanks.Count; r++)
                {
                    PlayerRankInfo rank = playerRanks[r];
                    if ( r < requestSize && r < ranks.Count - 1)
                    {
                        rank.gameObject.SetActive(true);
                        ParseEntry( ranks[r] as Hashtable, rank);
                    }
                    else
                    {
                        rank.gameObject.SetActive(false);
                    }
                }
                
                // The own-rank entry gets the local username written in before it is shown in
                // MyRank.
                Hashtable myRank =  ranks[ranks.Count - 1] as Hashtable;
                myRank["playerName"] = NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.Username;
                ParseEntry( myRank, MyRank);
                ScrollArea.ContentLength = requestSize * ItemHeight;
            }
        },  
        NORBERIO.Network.LGServerCommunication.LGFailStyle.SilentTrack,
        NORBERIO.Network.LGServerCommunication.RequestMode.Normal
        );
    }
    
    private void RequestRankTop()
    {
        
        if (topRequest == RequestStatus.Idle)
        {
            if (topIndex <= 0)
                return; 
            
            
            int requestSize = 0;
            int requestIndex = 0;
            // Asks for at most QuerySize rows, never reaching above offset 0. With topIndex 25 and
            // QuerySize 10 this asks for offset 15, size 10; with topIndex 4, offset 0, size 4.
            if (topIndex < QuerySize)
            {
                requestIndex = 0;
                requestSize = topIndex;
            }
            else
            {
                requestIndex = topIndex - QuerySize;
                requestSize = QuerySize;
            }
            
            topRequest = RequestStatus.Pending;

            // Moving up again means a blocked bottom edge may have new rows below the shifted
            // window, so it is reopened.
            if (bottomRequest == RequestStatus.Requested)
                bottomRequest = RequestStatus.Idle;
            
            Hashtable args = new Hashtable();
            args["pageIndex"] = requestIndex;
            args["pageSize"] = requestSize; 
            NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.SendAuthenticatedRequest("pvp/leaderboard", args, delegate(LGServerCommunication.LGResponse serverResponse) 
            {
                if (serverResponse.Success)
                {
                    ArrayList ranks = serverResponse.Object["data"] as ArrayList;
                    int responseCount = ranks.Count - 1; //Remove my rank
                    
                    // Both indices move by the size asked for, even if fewer rows come back.
                    topIndex -= requestSize; //Always decrease request size
                    bottomIndex -= requestSize; //Decrease bottom

                    // A page shorter than asked means the top was reached, so further top loads
                    // stop.
                    if (responseCount < requestSize)
                    {
                        topRequest = RequestStatus.Requested;
                        if (responseCount == 0)
                        {
                            return; 
                        }
                    }
                    else
                    {
                        topRequest = RequestStatus.Idle;    
                    }
                    
                    //Make list
                    int lastIndex = playerRanks.FindLastIndex(x => x.gameObject.activeSelf == true) ;
                    // Rows are shifted down by responseCount. Those pushed past the pool end are
                    // dropped.
                    int removeIndex = Math.Min(lastIndex + responseCount, playerRanks.Count-1);
                    
                    //Shift array
                    for (int i = removeIndex; i >= responseCount; i--)
                    {
                        playerRanks[i].SetData(playerRanks[i-responseCount]);
                    }
                    
                    for (int i = (responseCount - 1); i >= 0; i--)
                    {
                        if ( i < playerRanks.Count )
                        {
                            playerRanks[i].gameObject.SetActive(true);
                            ParseEntry( ranks[i] as Hashtable, playerRanks[i]);
                        }
                    }
                    
                    // Raising the content by the inserted height (10 rows make 400 units) keeps
                    // the rows already on screen in the same place.
                    UpdateScrollArea(Content.transform.localPosition.y + responseCount * ItemHeight);
                }
                else
                {
                    topRequest = RequestStatus.Requested;
                    DisableLogging.Logger.LogError(serverResponse.Error.Error);
                }
            },  
            NORBERIO.Network.LGServerCommunication.LGFailStyle.SilentTrack,
            NORBERIO.Network.LGServerCommunication.RequestMode.Normal
            );
        }
    }
    
    private void RequestRankBottom()
    {
        if (bottomRequest == RequestStatus.Idle)
        {
            bottomRequest = RequestStatus.Pending;

            if (topRequest == RequestStatus.Requested)
                topRequest = RequestStatus.Idle;
            
            // Loads the page that starts right after the last loaded row.
            int requestIndex = bottomIndex;
            
            //Request data from server
            Hashtable args = new Hashtable();
            args["pageIndex"] = requestIndex;
            args["pageSize"] = QuerySize; 
            
            NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.SendAuthenticatedRequest("pvp/leaderboard", args, delegate(LGServerCommunication.LGResponse serverResponse) 
            {
                if (serverResponse.Success)
                {
                    ArrayList ranks = serverResponse.Object["data"] as ArrayList;
                    int responseCount = ranks.Count - 1; //Remove my rank
                    
                    topIndex += responseCount; //Increase top by the response count
                    bottomIndex += responseCount; //Increase bottom
                    
                    if (responseCount < QuerySize)
                    {
                        bottomRequest = RequestStatus.Requested;
                        if (responseCount == 0)
                        {
                            return; 
                        }
                    }
                    else
                    {
                        bottomRequest = RequestStatus.Idle;    
                    }

                    int lastIndex = playerRanks.FindLastIndex(x => x.gameObject.activeSelf == true) ;
                    int addIndex = lastIndex + 1;

                    float heightUpdate = 0f;

                    // How many new rows would run past the pool end. With 50 active rows and 10
                    // new ones, addIndex is 50 and the overflow is 10.
                    int addOverflow =  addIndex + responseCount - playerRanks.Count; //Determine set above index;
                    if (addOverflow > 0)
                    {
                        // Drops the overflow rows from the top by shifting all others up, so in
                        // that example rows 0 to 39 are set from rows 10 to 49 and the new rows
                        // fill 40 to 49.
                        addIndex -= addOverflow;
                        for (int i = 0; i < addIndex; i++)
                        {
                            playerRanks[i].SetData(playerRanks[i+addOverflow]);
                        }
                        heightUpdate = responseCount * ItemHeight;
                    }
                    
                    for (int i = 0; i < responseCount; i++)
                    {
                        if ((i + addIndex) < playerRanks.Count)
                        {
                            PlayerRankInfo rank = playerRanks[i + addIndex];
                            rank.gameObject.SetActive(true);
                            ParseEntry( ranks[i] as Hashtable, rank);
                        }
                    }
                    
                    // When rows were shifted up, the content is lowered by the new rows' height so
                    // the view does not jump. Otherwise only its length grows.
                    UpdateScrollArea(Content.transform.localPosition.y - heightUpdate);
                }
                else
                {
                    bottomRequest = RequestStatus.Requested;
                    DisableLogging.Logger.LogError(serverResponse.Error.Error);
                }
                
            },  
            NORBERIO.Network.LGServerCommunication.LGFailStyle.SilentTrack,
            NORBERIO.Network.LGServerCommunication.RequestMode.Normal
            );
        }
    }
    
    private void ParseEntry(Hashtable entryTable, PlayerRankInfo rankInfo)
    {
        // Hashtable returns null for a missing key, so an entry without these keys throws here,
        // and a non-numeric value makes int.Parse throw.
        string name = entryTable["playerName"].ToString(); 
        int rank = int.Parse(entryTable["rank"].ToString()); 
        int townLevel = int.Parse(entryTable["townlevel"].ToString());
        int badge = int.Parse(entryTable["badge"].ToString());
        
        rankInfo.SetData(rank, townLevel, badge, name);
    }
    
    private void UpdateScrollArea(float contentY)
    {
        // The scrollable length follows the number of active rows, so rows hidden at the pool end
        // add no length.
        float contentLength = playerRanks.FindAll(x => x.gameObject.activeSelf == true).Count * ItemHeight;
        if (ScrollArea.ContentLength != contentLength)
        {
            ScrollArea.ContentLength = contentLength;
        }
        Content.transform.localPosition = new Vector3(Content.transform.localPosition.x, contentY, Content.transform.localPosition.z);
        
        ScrollArea.SimulateBackgroundButtonDown();
    }
}
