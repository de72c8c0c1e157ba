/*
 * Turns the reply code strings received from the server into a fixed set of instances, each
 * pairing the code with a description taken from the Strings class. Every public static field is
 * built through the private constructor, which registers the new instance in a shared dictionary
 * keyed by its code while the type initializes. GetMessageReturnCode later looks a received code
 * up in that dictionary and falls back to UnknownReturnCode. Because instances exist only as these
 * fields, callers can compare results by reference, for example result ==
 * MessageReturnCode.Complete.
 */
using System.ComponentModel;
using System.Collections.Generic;

namespace ApcAgentApi.Enums
{
    /// <summary>
    /// All possible return messages as readonly strings.
    /// </summary>
    public sealed class MessageReturnCode
    {
        /// <summary>
        /// Must stay declared above every instance field. Static initializers run in textual order,
        /// so a dictionary declared below them would still be null when the first constructor calls
        /// Add, and type initialization would fail. It is filled only during type initialization
        /// and only read afterwards.
        /// </summary>
        private readonly static Dictionary<string, MessageReturnCode> messageReturnCodes = new Dictionary<string, MessageReturnCode>();

        #region Public static readonly

        #region WinApi return codes
        /// <summary>
        /// This field and the next two have no description, so ErrorDescription is null and
        /// ToString ends right after the label, e.g. "M00000,ErrorDescription:".
        /// </summary>
        public static readonly MessageReturnCode Complete = new MessageReturnCode("M00000", null);
        public static readonly MessageReturnCode DataRecord = new MessageReturnCode("M00001", null);
        public static readonly MessageReturnCode Pending = new MessageReturnCode("S28833", null);
        /// <summary>
        /// Each code string becomes a dictionary key and must be unique across the whole class, in
        /// every region. Reusing one makes Add throw, and the type then fails to initialize on
        /// first use.
        /// </summary>
        public static readonly MessageReturnCode InvalidLogin = new MessageReturnCode("E28926", Strings.NieprawidlowaNazwaUzytkownikaHaslo);
        public static readonly MessageReturnCode IncorrectNumberOfArguments = new MessageReturnCode("E70000", Strings.ZlaLiczbaArgumentow);
        #endregion

        #region API return codes
        public static readonly MessageReturnCode UnknownCommandMessage = new MessageReturnCode("E28865", Strings.NieznanaKomenda);
        public static readonly MessageReturnCode InvalidHeadsetId = new MessageReturnCode("E28871", Strings.ZłyNumerTelefonu);
        public static readonly MessageReturnCode RequestedHeadsetInUse = new MessageReturnCode("E50611", Strings.NrTelefonuJestJużWUżyciu);
        public static readonly MessageReturnCode JobIsNotRunning = new MessageReturnCode("E28804", Strings.KampaniaNieJestUruchomiona);
        public static readonly MessageReturnCode AlreadyAttachedToJob = new MessageReturnCode("E28889", Strings.AgentJestJużZalogowanyDoKampanii);
        public static readonly MessageReturnCode AlreadyLoggedAtAnotherLocation = new MessageReturnCode("E28812", Strings.AgentJestJużZalogowanyNaInnymStanowisku);
        public static readonly MessageReturnCode HeadsetConnectionBroken = new MessageReturnCode("E28880", Strings.PołączenieTelefoniczneZostałoZerwane);
        public static readonly MessageReturnCode InvalidCompletionCode = new MessageReturnCode("E28947", Strings.NieprawidłowyKodZakończeniaRekordu);
        public static readonly MessageReturnCode NoJobAttached = new MessageReturnCode("E28917", Strings.BrakPodłączeniaDoKampanii);
        public static readonly MessageReturnCode CannotDetachNoJobAttached = new MessageReturnCode("E28913", Strings.NiePodłączonyDoKampanii);
        public static readonly MessageReturnCode NotAvailableForWorkOnJob = new MessageReturnCode("E28918", Strings.AgentNieJestDostępnyDoPracyWKampanii);
        public static readonly MessageReturnCode AgentHeadsetDisconnected = new MessageReturnCode("E28896", Strings.BrakPołączeniaZTelefonemAgenta);
        public static readonly MessageReturnCode JobIsNotAvailableForLogon = new MessageReturnCode("E28898", Strings.NieJestMożliweZalogowanieDoKampanii);
        public static readonly MessageReturnCode TelephoneLineNotAvailable = new MessageReturnCode("E28866", Strings.LiniaTelefonicznaNiedostępna);
        public static readonly MessageReturnCode LineIsNotOffHook = new MessageReturnCode("E28867", Strings.LiniaTelefonicznaZajęta);
        public static readonly MessageReturnCode ProactiveContactIsNotConfiguredToAllowAgentToChangePassword = new MessageReturnCode("E70013", Strings.KonfiguracjaDialeraUniemożliwaZmianęHasłaPrzezAgenta);
        public static readonly MessageReturnCode ProactiveContactIsConfiguredWithLockedPasswordFile = new MessageReturnCode("E70014", Strings.DialerJestSkonfigurowanyZZablokowanyZZablokowanymPlikiemHaseł);
        public static readonly MessageReturnCode AgentDoesNotHaveAccessPrivilegesToSetPassword = new MessageReturnCode("E70015", Strings.AgentNieMaUprawnieńDoZmianyHasła);
        public static readonly MessageReturnCode PasswordIsNotCorrect = new MessageReturnCode("E70016", Strings.WprowadzoneHasłoJestNiepoprawne);
        public static readonly MessageReturnCode NewPasswordIsIncorrect = new MessageReturnCode("E70017", Strings.NoweHasłoJestNieprawidłoweHasłoMusiSpełniaćWymagania);
        /// <summary>
        /// Keys need not follow the letter-plus-five-digits pattern. This one and the two codes
        /// near the end are matched by their full text, spaces included, and the lookup is
        /// case-sensitive.
        /// </summary>
        public static readonly MessageReturnCode AgentStartUp = new MessageReturnCode("AGENT_STARTUP", Strings.AgentStartup);
        public static readonly MessageReturnCode OnlyManagedAgentsMayJoinThisJob = new MessageReturnCode("E29000", Strings.KampaniaTylkoDlaAgentówPracującychWTrybiePreview);
        public static readonly MessageReturnCode NotUnitWorkListJob = new MessageReturnCode("E28886", Strings.KampaniaNieMaUnitWorkList);

        public static readonly MessageReturnCode InvalidPhoneNumber = new MessageReturnCode("E28843", Strings.NieprawidłowyNumerTelefonu);
        public static readonly MessageReturnCode TransferFailedTryAgainLater = new MessageReturnCode("E28628", Strings.TransferNieudanySpróbujPonownie);

        public static readonly MessageReturnCode PasswordNoLongerValid = new MessageReturnCode("E70012", Strings.HasłoWygasło);
        public static readonly MessageReturnCode HeadsetIsNotConnected = new MessageReturnCode("E28876", Strings.LiniaTelefonicznaNieJestPodłączona);
        public static readonly MessageReturnCode CanNotChangeAgentClass = new MessageReturnCode("E28882", Strings.NieMożnaUstawićTypuAgentaPonieważJestOnDostępnyDoPracy);
        public static readonly MessageReturnCode AgentOwnRecallLogoutAttempt = new MessageReturnCode("E28967", Strings.PróbaWylogowaniaSięZAOR);
        public static readonly MessageReturnCode NoActiveCustomerRecordToTelease = new MessageReturnCode("E28919", Strings.BrakRekorduKlientaKtóryMożnaZwolnić);
        public static readonly MessageReturnCode NoMoreAgentsOfThisTypeMayJoinTheJob = new MessageReturnCode("E28813", Strings.MaksymalnaIlośćAgentówTegoTypuJestJużZalogowana);
        
        public static readonly MessageReturnCode TenantIsNotSet = new MessageReturnCode("E58021", Strings.TenantNieZostałUstawionyPrzedWyboremJobu);
        public static readonly MessageReturnCode UnableToGetTenantId = new MessageReturnCode("E58007", Strings.NieMożnaPobraćIdTenantA);
        public static readonly MessageReturnCode TenantNameIsInvalid = new MessageReturnCode("E58022", Strings.NieprawidłowaNazwaTenantaLubUżytkownikNieNależyDoDanegoTenanta);
        public static readonly MessageReturnCode FailedToLoadTenantUserMapping = new MessageReturnCode("E58006", Strings.NieMożnaZaładowaćMapowaniaTenantów);
        public static readonly MessageReturnCode FieldNameNotFoundCcallinglist = new MessageReturnCode("E28894", Strings.NieZnalezionoWCallingLiściePola);
        /// <summary>
        /// GetMessageReturnCode returns this for any code not registered here, so its own key only
        /// matters if the server sends exactly this text.
        /// </summary>
        public static readonly MessageReturnCode UnknownReturnCode = new MessageReturnCode("UNKNOWN RETURN CODE", Strings.NieznanyKod);
        /// <summary>
        /// Nothing in this class returns it. Its key is only reached by looking up this exact text,
        /// or the field is referenced directly.
        /// </summary>
        public static readonly MessageReturnCode NoResponseFromApc = new MessageReturnCode("NO RESPONSE FROM APC", Strings.BrakOdpowiedziZDialera);
        public static readonly MessageReturnCode ManagedModeCallCancelBlocked = new MessageReturnCode("E28982", Strings.ZablokowanaMożliwośćAnulowaniaDzwonienia);


        public static readonly MessageReturnCode AgentApplicationIsNotAttachedToJob = new MessageReturnCode("E28885", Strings.AplikacjaNieJestPodłączonaDoKampanii);
        public static readonly MessageReturnCode AlreadySetReadyForNextCustomerRecord = new MessageReturnCode("E28903", Strings.GotowośćNaNastępnyRekordByłaJużUstawionaWcześniej);
        public static readonly MessageReturnCode AgentAlreadyAvailableForWork = new MessageReturnCode("E28895", Strings.AgentJestJużDostępnyDoPracy);
        public static readonly MessageReturnCode AgentOwnedRecallWasAborted = new MessageReturnCode("S28974", Strings.OddzownienieDlaAgentaZostałoAnulowane);
        public static readonly MessageReturnCode StandbyToTakeOutboundCalls = new MessageReturnCode("S28971", Strings.PrzygotujSięDoOdbieraniaPołączeńWychodzących);
        public static readonly MessageReturnCode StandbyToTakeInboundCalls = new MessageReturnCode("S28972", Strings.PrzygotujSięDoOdbieraniaPołączeńPrzychodzących);
        public static readonly MessageReturnCode NotAcdExtension = new MessageReturnCode("E28950", Strings.NrTelefonuNieJestPrawidłowyDoPracyWBlendingu);
        public static readonly MessageReturnCode AgentNotYetAcquired = new MessageReturnCode("E28946", Strings.AgentNieZostałJeszczePobranyDoPracyWOutboundzie);
        public static readonly MessageReturnCode AgentNotAvailableForWork = new MessageReturnCode("E28901", Strings.AgentNieJestDostępnyDoPracy);
        public static readonly MessageReturnCode AgentIsBeingReleasedToACDInbound = new MessageReturnCode("E28984", Strings.AgentJestPrzełączanyDoPracyWInboundzie);
        public static readonly MessageReturnCode TooEarlyRecallDate = new MessageReturnCode("E28800", Strings.ZbytWczesnaGodzinaOddzwonienia);
        public static readonly MessageReturnCode DateIsBeforeCurrentDate = new MessageReturnCode("E28847", Strings.DataJestWPrzeszłości);
        public static readonly MessageReturnCode RecallTimeAndDateOutsideTimeZone = new MessageReturnCode("E28848", Strings.CzasDataOddzwonieniaPozaDopuszczalnymZakresem);
        public static readonly MessageReturnCode FatalErrorTerminating = new MessageReturnCode("E28921", Strings.WystąpiłBłądWymagającyZamknięciaAplikacji);
        public static readonly MessageReturnCode NumberOfSelectedUnitsExceededMaximumAllowed = new MessageReturnCode("E29959", Strings.ZbytDużaLiczbaWybranychWartościUnit);
      
        #endregion

        #endregion

        #region Private Constructor
        /// <summary>
        /// Private, so no instance can exist outside these field initializers. The set of codes is
        /// fixed when the class is built, and one code always maps to one instance.
        /// </summary>
        private MessageReturnCode(string errorCode, string errorDescription)
        {
            // Both properties have private setters that are assigned only here, so an instance
            // never changes after it is registered.
            this.ErrorCode = errorCode;
            this.ErrorDescription = errorDescription;
            // Registering inside the constructor keeps the dictionary and the fields in step.
            // Declaring a new field is enough to make its code resolvable by GetMessageReturnCode.
            messageReturnCodes.Add(ErrorCode, this);
        }
        #endregion

        #region Public static Methods
        /// <summary>
        /// While parsing the string return code checks if the sent code exists. 
        /// If it doesn't returns UnknownReturnCode
        /// </summary>
        /// <param name="retCode">Return code in the string</param>
        /// <returns>If string is found then returns  and if not then UnknownReturnCode</returns>
        public static MessageReturnCode GetMessageReturnCode(string retCode)
        {
            // A null retCode makes ContainsKey throw ArgumentNullException, so callers must pass a
            // non-null string. Example: "E28926" finds InvalidLogin, while "e28926" or "E28926 "
            // with a trailing space finds nothing.
            if (messageReturnCodes.ContainsKey(retCode))
            {
                return messageReturnCodes[retCode];
            }
            else
            {
                // Example: "E99999" is not a key, so the caller gets UnknownReturnCode instead of
                // an exception or null, and the original text cannot be recovered from the result.
                return MessageReturnCode.UnknownReturnCode;
            }
        }
       
        #endregion

        #region Public Properties
        /// <summary>
        /// Error code of return code
         /// </summary>
        public string ErrorCode { get; private set; }

        /// <summary>
        /// Description of the error
        /// </summary>
        public string ErrorDescription { get; private set; }
        #endregion

        #region Overrides
        /// <summary>
        /// Joins the code and the description with a fixed label. For InvalidLogin it yields
        /// "E28926,ErrorDescription:" followed by the text of
        /// Strings.NieprawidlowaNazwaUzytkownikaHaslo.
        /// </summary>
        public override string ToString()
        {
            // A null ErrorDescription is concatenated as an empty string, so this never throws for
            // the codes that have no description.
            return ErrorCode + ",ErrorDescription:" + ErrorDescription;
        }
        #endregion
    }
}
