/*
 * Declares TrackEnum, a set of named int codes with explicit values grouped in blocks by thousand
 * and half-thousand. Many names within a block share a suffix such as _Facade, _Service, _DB or
 * _Web.
 */
using System;

    namespace EvroLor.Utils
    {
        /// <summary>
        /// Every value is explicit, so moving members does not change their numbers. C# accepts
        /// duplicate values without error, so a new member needs a number not yet used.
        /// </summary>
        public enum TrackEnum
        {
            /// <summary>
            /// Codes 1001 to 1036 form the first, contiguous block, mixing method-style and
            /// click-handler names.
            /// </summary>
            CalendarEntrySpeichern_Executed = 1001,
            SaveCalendarEntry = 1002,
            ChangeCalendarEntry = 1003,
            SetAllTabs = 1004,
            StartDBUpdate = 1005,
            ToDisapproveEntry = 1006,
            DeputyAccept = 1007,
            ToApproveEntry = 1008,
            RejectCancelation = 1009,
            CancelEntry = 1010,
			ApplicationCancelEntry = 1011,

            CheckCalenderEntryPrio = 1012,


            CalendarEntryUebernehmen_Executed = 1013,
            btnDeputyAccept_Click = 1014,
            menuDeputyAccept_Click = 1015,
            btnDismiss_Click = 1016,
            btnRejectCancelation_Click = 1017,
            menuRejectCancelation_Click = 1018,
            menuDismiss_Click = 1019,
            btnApprove_Click = 1020,
            menuApprove_Click = 1021,
            worker_DoWork = 1022,
            btnStartEntries_Click = 1023,

            CheckRunningCmdParas = 1024,
            RunAfterLogin = 1025,
            ExecuteLogin = 1026,
            ExecuteLogin_Admin = 1027,
            ExecuteLogin_NamePasswort = 1028,
            ExecuteLogin_ActiveDirectory = 1029,

            HendlerToDisapprovalEntry = 1030,
            HendlerToApproveEntry = 1031,
            HendlerDeputyAccept = 1032,
            HendlerAntragAbschickenItem = 1033,
            HendlerCancelEntry = 1034,
            HendlerApplicationCancelEntry = 1035,
            AnyMenuItem_Click = 1036,

            /// <summary>
            /// Block 3001–3005; each name ends in _Facade and has a matching _Service name in the
            /// next block.
            /// </summary>
            SetCalendarEntry_Facade = 3001,
            AdjustCollidingEntry_Facade = 3002,
            SetCalendarEntryToPreviousStatus_Facade = 3003,
            RecalculateCalendarEntry_Facade = 3004,
            AlleEintraegeNeuberechnen_Facade = 3005,

            /// <summary>
            /// Block 3501–3507; ConnectionString sits at 3502 among the _Service names.
            /// </summary>
            SetCalendarEntry_Service = 3501,
            ConnectionString = 3502,
            AdjustCollidingEntry_Service = 3503,
            SetCalendarEntryToPreviousStatus_Service = 3504,
            RecalculateCalendarEntry_Service = 3505,
            AlleEintraegeNeuberechnen_Service = 3506,
            SetCalendarEntry_2_Service = 3507,

            /// <summary>
            /// Block 4001–4005, mostly ending in _DB, with SingletoneUM at 4002.
            /// </summary>
            SetCalendarEntry_DB = 4001,
            SingletoneUM = 4002,
            AdjustCollidingEntry_DB = 4003,
            RecalculateCalendarEntry_DB = 4004,
            AlleEintraegeNeuberechnen_DB = 4005,


            /// <summary>
            /// Block 5001–5009, mostly names ending in _Web.
            /// </summary>
            ApproveEntry_Web = 5001,
			Index = 5002,
			IndexEX = 5003,
			ProofApplication = 5004,
            Details_Web = 5005,
            InitWebModul_Web = 5006,
            Session_Start_Web = 5007,
            Application_BeginRequest_Web = 5008,
            Application_AuthenticateRequest_Web = 5009,

            /// <summary>
            /// Service stands alone at 5501.
            /// </summary>
            Service = 5501,

            /// <summary>
            /// Block 6001–6006, contiguous.
            /// </summary>
            SetCalendarEntry_AM = 6001,
            RecalculateCalendarEntry = 6002,
            AdjustCollidingEntry = 6003,
            NeuCalc_DoWork = 6004,
            AllwaysUpdate = 6005,
            UpdateDatabase = 6006,

            /// <summary>
            /// Block 7001–7022; the numbers are not in source order, so check the whole block
            /// before picking the next one.
            /// </summary>
            pnlSetCalendarEntry_SaveClicked = 7001,
            LaunchUM4 = 7002,
            btnDeputyDisapprove_Click = 7003,
			timeLineMain_DismissEntry = 7004,
            btnStartEntries_Click_UM4 = 7005,
            UpdateDatabase_UM4 = 7006,
            FormEntryReview_btnOK_Click = 7007,
			timeLineMain_ApproveEntry =7008,
            PanelCurrentEntries_btnApprove_Click = 7009,
            PanelCurrentEntries_btnDismiss_Click = 7010,
			PanelCurrentEntries_btnCancel_Click = 7011,
			PanelCurrentEntries_btnDeputyAccept_Click=7012,
            PanelMessages_btnApproveDeputy_Click = 7013,
            PanelCurrentEntries_btnRejectCancelation_Click = 7014,
            FormEntryProperties_btnRestore_Click = 7015,
            FormEntryProperties_ReassignDeputy = 7016,
            FormEntryProperties_btnDelete_Click = 7017,
            /// <summary>
            /// 7022 is declared before 7018–7021, so the highest code in the block is not the last
            /// member.
            /// </summary>
            FormEntryProperties_btnRecalculate_Click = 7022,
			timeLineMain_CancelEntry = 7018,
			timeLineMain_SendApplication = 7019,
			timeLineMain_CancelSeries = 7020,
            FormSetUser_RewriteEntries = 7021, 

            /// <summary>
            /// Block 7501–7506 closes the enum; the last member has no trailing comma, so adding a
            /// member after it needs one.
            /// </summary>
            SingletoneUM4 = 7501,
            SingletonBusinessFacade =7502,
            CreateOvertimeEntryInUM4 =7503,
            DeleteCalendarEntryInUM4 = 7504,
            btnRequest_Click = 7505,
            menuEntryLoeschen_Click = 7506

        }
    }
