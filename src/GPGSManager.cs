using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class GPGSManager : RealTimeMultiplayerListener
{
    private static GPGSManager instance;

    public UnityEngine.Events.UnityAction<bool> m_actionSaveResult;
    public UnityEngine.Events.UnityAction<bool> m_actionLoadResult;
    public GPGSManager()
    {

    }

    public static GPGSManager Instance
    {
        get
        {
            if (instance == null)
                instance = new GPGSManager();

            return instance;
        }
    }

    public delegate void DelegateLogin(bool isSuccess);
    DelegateLogin delegateLogin;

    //구글 클라우드에 저장
    bool m_isSaveData;
    //구글 클라우드에서 불러옴
    bool m_isLoadData;

    //구글 클라우드와 연결 여부
    bool m_isCallInitSaveCloud;

    private byte[] m_saveGameData;

    public event DelegateLogin eventLogin;

    //SDK 초기화
    public void Init()
    {
        var config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        SDKSetting setting = Resources.Load<SDKSetting>(nameof(SDKSetting));
        PlayGamesPlatform.DebugLogEnabled = setting.isDebug; 
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    // 로그인 체크
    public bool IsLogin()
    {
        return Social.localUser.authenticated;
    }

    // GPGS 연결
    public void Login(bool isShowPopup = true)
    {
        if (isShowPopup)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupLoading>(0.7f, true);
        }

        Social.localUser.Authenticate((bool success) =>
        {

            if (isShowPopup)
            {
                MonoSingleton<UIManager>.Instance.ClosePopup<UIPopupLoading>();
            }

            if (success)
            {
                OpenSavedGame(isShowPopup);
                // 도전과제 클리어 체크
                CheckActievement();
            }

            if (eventLogin != null)
            {
                eventLogin.Invoke(success);
            }

            if (delegateLogin != null)
            {
                delegateLogin(success);
            }
            delegateLogin = null;

        });
    }

    // GPGS 연결 끊기
    public void Logout()
    {
        PlayGamesPlatform.Instance.SignOut();

        if (eventLogin != null)
        {
            eventLogin.Invoke(false);
        }

        Singleton<ControlManager>.Instance.common.SetGoogleSaveFile(null);
    }

    //리더보드 보여주기
    public void ShowLeaderBoard()
    {
        if (!Social.localUser.authenticated)
        {
            delegateLogin = new DelegateLogin((success) =>
            {
                if (success)
                {
                    ShowLeaderBoard();
                }
            });
            Login();
            return;
        }

        Social.ShowLeaderboardUI();
    }

    //도전과제 보여주기 
    public void ShowAchievement()
    {
        if (!Social.localUser.authenticated)
        {
            delegateLogin = new DelegateLogin((success) =>
            {
                if (success)
                {
                    ShowAchievement();
                }
            });
            Login();
            return;
        }
        Social.ShowAchievementsUI();
    }

    public void AddLeaderboardPoint(string leader_board_ID, long value)
    {
        if (!Social.localUser.authenticated)
            return;
        Social.ReportScore(value, leader_board_ID, (bool success) =>
        {
        });
    }
    public void AddAchievement(string achievement_ID, int step)
    {
        if (!Social.localUser.authenticated)
            return;
        PlayGamesPlatform.Instance.IncrementAchievement(achievement_ID, step, (bool success) =>
        {
        });
    }
    public void UnLockAchievement(string achievement_ID)
    {
        if (!Social.localUser.authenticated)
            return;
        Social.ReportProgress(achievement_ID, 100f, (bool success) =>
        {
        });
    }
    // 챕터 클리어 체크
    private void CheckActievement()
    {
        for (int i = 0; i < Singleton<DataManager>.Instance.stage.arrayChapter.Length; i++)
        {
            if (Singleton<DataManager>.Instance.stage.arrayChapter[i].saveData.state == STAGE_STATE.CLEAR)
            {
                AchivementClearChapter(Singleton<DataManager>.Instance.stage.arrayChapter[i].chapter);
            }
        }
    }
    //챕터 클리어 
    public void AchivementClearChapter(int chapter)
    {
        UnLockAchievement(GetAchievementID(chapter));
    }
    //챕터에 맞는 ID 리턴
    string GetAchievementID(int chapter)
    {
        if (chapter == 1)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_1";
        else if (chapter == 2)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_2";
        else if (chapter == 3)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_3";
        else if (chapter == 4)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_4";
        else if (chapter == 5)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_5";
        else if (chapter == 6)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_6";
        else if (chapter == 7)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_7";
        else if (chapter == 8)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_8";
        else if (chapter == 9)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_9";
        else if (chapter == 10)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_10";
        else if (chapter == 11)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_11";
        else if (chapter == 12)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_12";
        else if (chapter == 13)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_13";
        else if (chapter == 14)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_14";
        else if (chapter == 15)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_15";
        else if (chapter == 16)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_16";
        else if (chapter == 17)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_17";
        else if (chapter == 18)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_18";
        else if (chapter == 19)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_19";
        else if (chapter == 20)
            return "YOUR_ACHIEVEMENT_ID_CHAPTER_20";
        return string.Empty;
    }

    //구글 클라우드 창
    public void ShowSelectUI()
    {
        uint maxNumToDisplay = 5;
        bool showCreateSaveUI = false;
        bool showDeleteSaveUI = true;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ShowSelectSavedGameUI("Select saved game",
                                              maxNumToDisplay,
                                              showCreateSaveUI,
                                              showDeleteSaveUI,
                                              OnSavedGameSelected);
    }

    public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
    }

    //구글 클라우드에 저장
    public void SaveGame()
    {
        if (!Social.localUser.authenticated)
        {
            delegateLogin = new DelegateLogin((success) =>
            {
                if (success)
                {
                    SaveGame();
                }
            });
            Login();
            return;
        }

        m_isSaveData = true;
        if (m_isCallInitSaveCloud)
            return;

        OpenSavedGame(true);
    }

    //구글 클라우드에서 불러옴
    public void LoadGame()
    {
        bool isLoadTurn = true;
        if (isLoadTurn)
        {
            if (!Social.localUser.authenticated)
            {
                delegateLogin = new DelegateLogin((success) =>
                {
                    if (success)
                    {
                        LoadGame();
                    }
                });
                Login();
                return;
            }

            m_isLoadData = true;
            if (m_isCallInitSaveCloud)
                return;

            OpenSavedGame(true);
        }
    }

    private void OpenSavedGame(bool isShowPopup = true)
    {
        if (isShowPopup)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupLoading>(0.7f, true);
        }

        m_isCallInitSaveCloud = true;
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution("savedata", DataSource.ReadCacheOrNetwork,
                                                                                    ConflictResolutionStrategy.UseLongestPlaytime,
                                                                                    (SavedGameRequestStatus status, ISavedGameMetadata game) => OnSavedGameOpened(status, game, isShowPopup));
    }

    private void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game, bool isShowPopup)
    {
        if (isShowPopup)
        {
            MonoSingleton<UIManager>.Instance.ClosePopup<UIPopupLoading>();
        }


        if (status == SavedGameRequestStatus.Success)
        {
            Singleton<ControlManager>.Instance.common.SetGoogleSaveFile(game);

            if (m_isSaveData == true)
            {
                // 저장할거
                UpdateGameData(isShowPopup);
            }

            if (m_isLoadData == true)
            {
                // 불러옴
                LoadGameData(isShowPopup); ;
            }
        }
        else
        {
            if (m_isSaveData == true)
            {
                if (m_actionSaveResult != null)
                    m_actionSaveResult(false);
                m_actionSaveResult = null;

            }

            if (m_isLoadData == true)
            {
                if (m_actionLoadResult != null)
                    m_actionLoadResult(false);

                m_actionLoadResult = null;

            }
        }

        m_isSaveData = false;
        m_isLoadData = false;
        m_isCallInitSaveCloud = false;
    }

    private void UpdateGameData(bool isShowPopup)
    {
        if (isShowPopup)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupLoading>(0.7f, true);
        }

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        byte[] savedData = GetBytesToSavedData();

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        builder = builder.WithUpdatedDescription("savefile");
        SavedGameMetadataUpdate updatedMetadata = builder.Build();

        savedGameClient.CommitUpdate(Singleton<DataManager>.Instance.common.googleSaveMetaData, updatedMetadata, savedData,
                                                                                (SavedGameRequestStatus status, ISavedGameMetadata data) => OnSavedGameWritten(status, data, isShowPopup));
    }



    private byte[] GetBytesToSavedData()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            Singleton<SaveDataManager>.Instance.googleSave.Save();            
            binaryFormatter.Serialize(memoryStream, Singleton<SaveDataManager>.Instance.googleSave.googleCloudData);
            return memoryStream.ToArray();
        }
    }



    private T GetSavedDataFromBytes<T>(byte[] data)
    {
        if (data == null)
            return default(T);

        BinaryFormatter binaryFormatter = new BinaryFormatter();

        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            object loadData = binaryFormatter.Deserialize(memoryStream);
            return (T)loadData;
        }
    }

    private void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game, bool isShowPopup)
    {
        if (isShowPopup)
        {
            MonoSingleton<UIManager>.Instance.ClosePopup<UIPopupLoading>();
        }
        if (status == SavedGameRequestStatus.Success)
        {
            Singleton<ControlManager>.Instance.common.SetGoogleSaveFile(game);

            if(this.m_actionSaveResult != null)
            {
                m_actionSaveResult(true);
            }
            m_actionSaveResult = null;

            Debug.Log("게임 저장 성공");
        }
        else
        {
            if (this.m_actionSaveResult != null)
            {
                m_actionSaveResult(false);
            }
            m_actionSaveResult = null;
            Debug.Log("게임 저장 실패");
        }
    }

    private void LoadGameData(bool isShowPopup)
    {
        if (isShowPopup)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupLoading>(0.7f, true);
        }
       
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.ReadBinaryData(Singleton<DataManager>.Instance.common.googleSaveMetaData , (SavedGameRequestStatus status, byte[] data) => OnSavedGameDataRead(status, data, isShowPopup));
    }

    //Cloud 데이터 로드 결과 처리
    private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data, bool isShowPopup)
    {
        if (isShowPopup)
        {
            MonoSingleton<UIManager>.Instance.ClosePopup<UIPopupLoading>();
        }

        if (status == SavedGameRequestStatus.Success && data.Length > 0)
        {
            Singleton<SaveDataManager>.Instance.googleSave.googleCloudData = GetSavedDataFromBytes<SaveGoogleCloudData>(data);
            Singleton<SaveDataManager>.Instance.googleSave.Load();

            if (this.m_actionLoadResult != null)
            {
                m_actionLoadResult(true);
            }
            m_actionLoadResult = null;


            Debug.Log("게임 로드 성공");
        }
        else
        {
            if (this.m_actionLoadResult != null)
            {
                m_actionLoadResult(false);
            }
            m_actionLoadResult = null;

            Debug.Log("게임 로드 실패");
        }
    }

    //에디터 상에서 세이브
    private void SaveGameDataInEditor()
    {
        m_saveGameData = GetBytesToSavedData();
        if (this.m_actionSaveResult != null)
        {
            m_actionSaveResult(true);
        }
        m_actionSaveResult = null;

        Debug.Log("저장 성공");
    }

    //에디터 상에서 로드
    private void LoadGameDataInEditor()
    {
        Singleton<SaveDataManager>.Instance.googleSave.googleCloudData = GetSavedDataFromBytes<SaveGoogleCloudData>(m_saveGameData);
        Singleton<SaveDataManager>.Instance.googleSave.Load();

        if (this.m_actionLoadResult != null)
        {
            m_actionLoadResult(true);
        }
        m_actionLoadResult = null;

        Debug.Log("게임 로드 성공");
    }




    public event System.Action<bool> eventConnectResult;
    public event System.Action eventOtherLeave;
    public event System.Action eventLeaveRoom;
    public event System.Action<byte[]> eventGetMessage;
    public event System.Action<List<Participant>, Participant> eventGetParticipant;
    private void RTMInit()
    {
        PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
    }

    public bool IsRoomConnected()
    {
        return PlayGamesPlatform.Instance.RealTime.IsRoomConnected();
    }
    //방을 생성
    public void CreateRoom()
    {
        if (!Social.localUser.authenticated)
        {
            delegateLogin = new DelegateLogin((success) =>
            {
                if (success)
                {
                    CreateRoom();
                }
            });
            Login();
            return;
        }

        LeaveRoom();
        Debug.Log("IsRoomConnected = " + IsRoomConnected());
        MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupLoading>(0.7f, true);
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 1, 0, this);
    }
    //방을 떠남
    public void LeaveRoom()
    {
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
    }
    public void OnLeftRoom()
    {
        Debug.Log("OnLeftRoom");
        if (eventLeaveRoom != null)
        {
            eventLeaveRoom();
        }
    }

    public void OnParticipantLeft(Participant participant)
    {
        Debug.Log("OnParticipantLeft = " + participant.DisplayName);
    }

    public void OnPeersConnected(string[] participantIds)
    {
        foreach (var participantId in participantIds)
        {
            Debug.Log("OnPeersConnected = " + participantId);
        }
    }

    public void OnPeersDisconnected(string[] participantIds)
    {
        foreach (var participantId in participantIds)
        {
            Debug.Log("OnPeersDisconnected = " + participantId);
        }

        if (eventOtherLeave != null)
        {
            eventOtherLeave();
        }
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        if (eventGetMessage != null)
        {
            eventGetMessage(data);
        }

    }

    public void OnRoomConnected(bool success)
    {
        Debug.Log("OnRoomConnected = " + success);

        showingWaitingRoom = false;
        if (success)
        {
            GetParticipants();
        }
        else
        {
            MonoSingleton<UIManager>.Instance.ClosePopup<UIPopupLoading>();
        }

        if (eventConnectResult != null)
        {
            eventConnectResult(success);
        }
    }

    public void OnRoomSetupProgress(float percent)
    {
        Debug.Log("OnRoomSetupProgress  = " + percent);
        if (!showingWaitingRoom)
        {
            MonoSingleton<UIManager>.Instance.ClosePopup<UIPopupLoading>();
            showingWaitingRoom = true;
            PlayGamesPlatform.Instance.RealTime.ShowWaitingRoomUI();
        }

    }
    private bool showingWaitingRoom;

    private void GetParticipants()
    {
        if (eventGetParticipant != null)
        {
            eventGetParticipant(PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants(),
                                PlayGamesPlatform.Instance.RealTime.GetSelf());
        }
    }

    public void SendMessage(byte[] message)
    {
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, message);
    }


    public string GetCountryCode()
    {
        string country = "";

#if UNITY_ANDROID
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("java.util.Locale"))
        {
            using (AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getDefault"))
            {
                country = androidJavaObject.Call<string>("getCountry");
            }
        }
#endif

        return country;
    }


}
