/*
 * Holds the game's UI text for nine languages as string tables and serves the active one to the
 * rest of the game. Awake keeps the first LanguageHandler as the static instance and destroys any
 * later copy. Start builds every table, upper-casing entries under the invariant culture, then
 * selects the table for the code SaveLoadManager reports. setNewLanguage swaps the active table,
 * saves the code back through SaveLoadManager and raises onLangSet so listeners can refresh.
 * getValue reads from whichever table is active, and all of this state is static, so callers need
 * no reference to the component; crnt_dic starts as null, which getValue reports as "NULL".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A single scene component whose static fields carry the real state; the MonoBehaviour part only
/// supplies the Awake and Start hooks that set the instance and build the tables.
/// </summary>
public class LanguageHandler : MonoBehaviour
{
    /// <summary>
    /// Set by Awake on the first LanguageHandler; CreateDics calls setNewLanguage through it, and
    /// this object's own Awake always runs before its own Start, so it is set by then.
    /// </summary>
    public static LanguageHandler instance;
    /// <summary>
    /// Maps a table code ("EN", "ES", "DE", "FR", "PT", "JP", "KR", "CN", "RU") to its key-to-text
    /// table. The default string comparer is case-sensitive, so "fr" finds nothing while "FR" does.
    /// </summary>
    public static Dictionary<string,Dictionary<string,string>> all_dics;

    /// <summary>
    /// Takes no arguments, so a listener has to pull its new text through getValue itself.
    /// </summary>
    public delegate void OnLangSet();
    /// <summary>
    /// Stays null until something subscribes; setNewLanguage invokes it after each successful
    /// switch, including the one made at the end of startup.
    /// </summary>
    public static OnLangSet onLangSet;

    /// <summary>
    /// These values are the dictionary keys in every table. The tables hold whatever a field
    /// contains when CreateDics runs, so because these statics are not readonly, a value changed
    /// later matches no entry and getValue returns "ERROR". Each value must also be unique, or the
    /// second Add of it into a table throws.
    /// </summary>
    public static string KEY_RATE_US = "rateUs";
    public static string KEY_RATE_NOW = "rateNow";
    public static string KEY_LEVEL = "level";
    public static string KEY_SCORE = "score";
    public static string KEY_FAILED = "failed";
    public static string KEY_COMPLETED = "completed";
    public static string KEY_CONTINUE = "continue";
    public static string KEY_NO_THANKS= "noThanks";
    public static string KEY_ATTEMPT= "attempt";
    public static string KEY_BEST= "best";
    public static string KEY_CHALLENGES= "challenges";
    public static string KEY_SELECT= "select";
    public static string KEY_SELECTED= "selected";
    public static string KEY_PLAY_X_TIMES= "playXTimes";
    public static string KEY_SCORE_X_POINTS= "scoreXPoints";
    public static string KEY_PLAY_WITH_ALL= "playWithAll";
    public static string KEY_GAME_OVER= "gameOver";
    public static string KEY_PLAY_WITH_X_BALLOON= "playWithXBaloons";
    public static string KEY_CONTINUED= "continued";
    public static string KEY_MISSION_COMPLETED= "missionCompleted";

    /// <summary>
    /// Const values are copied into calling code at compile time, while the static fields are read
    /// at run time; as dictionary keys both behave the same.
    /// </summary>
    public const string KEY_ENDLESS = "endless";
    public const string KEY_SEASON = "Season";
    public const string KEY_START = "Start";
    public const string KEY_QUEST = "quest";
    public const string KEY_MISSION_IMPOSSIBLE = "impossibleM";
    public static string KEY_ATTEMPTS = "attempts";
    public static string KEY_SUCCESSES = "successes";
    public static string KEY_GLOBALSTATS = "globalStats";


    public static string KEY_PROTECT = "protect";


    public static string KEY_GET  = "gett";
    public static string KEY_BUY_SUBSCRIPTION = "buySub";
    public static string KEY_WATCH_ADS = "WatchAds";


    public static string KEY_CHALLENGE  = "challengeX";



///store items
  public static string KEY_BALLOON = "balloon";
   /// <summary>
   /// Like the keys above, each store key has one Add in every table CreateDics builds; a key
   /// missing from a table gives "ERROR" in that language.
   /// </summary>
   public static string KEY_PROTECTOR = "protector";
public static string KEY_SPACE = "space";
public static string KEY_REMOVEALLADS = "removeallads";
public static string KEY_PREMIUM = "premium";
public static string KEY_PREM_ONLY = "premonly";
public static string KEY_SPECIALMISSIONS = "specialMis";
public static string KEY_NEWSKINS = "newskins";
public static string KEY_FREETRIAL = "freetrial";
public static string KEY_THENXPRICE = "thenxprice";


    /// <summary>
    /// The active table. It is the same object that sits in all_dics, because TryGetValue hands
    /// back the stored reference rather than a copy.
    /// </summary>
    public static Dictionary<string,string> crnt_dic;
       /// <summary>
       /// The first instance to wake keeps itself; any later one destroys its whole GameObject, so
       /// other components on that object are removed as well.
       /// </summary>
       void Awake()
    {
         if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy on the GameObject, not just this component, removes the duplicate together
            // with its host object.
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Building the tables here, after Awake, means instance is already assigned when CreateDics
    /// ends by calling instance.setNewLanguage.
    /// </summary>
    void Start()
    {
        CreateDics();   
    }

    /// <summary>
    /// Works in a fixed order: fresh all_dics, switch to the invariant culture, fill nine tables,
    /// register them, restore the device culture, then select a language. Calling it again replaces
    /// every table and fires onLangSet again if the switch succeeds.
    /// </summary>
    static void CreateDics()
    {
        // A new map on each call, so the later all_dics.Add calls never meet codes left over from
        // an earlier build.
        all_dics = new Dictionary<string, Dictionary<string, string>>();
        // The tables are upper-cased the same way whatever the device's culture.
        var deviceCulture = System.Globalization.CultureInfo.CurrentCulture;
        // ToUpper() without an argument uses CurrentCulture. Under a Turkish culture, for example,
        // "Special Missions".ToUpper() would turn the i into a dotted capital I; under the
        // invariant culture it gives "SPECIAL MISSIONS". The device culture is saved just above so
        // it can be put back afterwards.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

        // An empty table stands in until setNewLanguage at the end replaces it, so a lookup in the
        // meantime would get "ERROR" rather than "NULL".
        crnt_dic = new Dictionary<string, string>();


        
        // Each of the nine tables built below gets an Add for all 43 key fields. Dictionary.Add
        // throws ArgumentException if a key is added twice to one table, and a key left out of a
        // table makes getValue answer "ERROR" for that language.
        Dictionary<string,string> EN = new Dictionary<string, string>();
        EN.Add(KEY_RATE_US,"RATE US");
        EN.Add(KEY_RATE_NOW,"RATE NOW");
        EN.Add(KEY_LEVEL,"LEVEL");
        EN.Add(KEY_SCORE,"SCORE");
        // Values are stored exactly as written, spaced-out letters included; getValue returns them
        // unchanged.
        EN.Add(KEY_FAILED,"F A I L E D");
        EN.Add(KEY_COMPLETED,"C O M P L E T E D");
         EN.Add(KEY_MISSION_COMPLETED,"Completed");
         
        EN.Add(KEY_CONTINUE,"C O N T I N U E ?");
         EN.Add(KEY_CONTINUED,"CONTINUE");
        EN.Add(KEY_NO_THANKS,"N O,   G I V E   U P");
         EN.Add(KEY_ATTEMPT,"ATTEMPT");
        EN.Add(KEY_BEST,"BEST");
         EN.Add(KEY_CHALLENGES,"C H A L L E N G E S");
        EN.Add(KEY_SELECT,"SELECT");
        EN.Add(KEY_SELECTED,"SELECTED");
        // The X inside values like this is not replaced anywhere in this class; getValue returns
        // it as plain text.
        EN.Add(KEY_PLAY_X_TIMES,"Play X Times!");
        EN.Add(KEY_SCORE_X_POINTS,"Score X Points");
        EN.Add(KEY_PLAY_WITH_ALL,"Play with all bubbles!");
        EN.Add(KEY_GAME_OVER,"GAME OVER");
        EN.Add(KEY_PLAY_WITH_X_BALLOON,"Play with X balloons");

        EN.Add(KEY_ENDLESS,"E N D L E S S");
        EN.Add(KEY_SEASON,"AUGUST");
        EN.Add(KEY_START,"START");
        EN.Add(KEY_QUEST,"AUGUST QUEST");
        // The "\n" puts a line break inside the value, so the two words sit on separate lines of
        // one string.
        EN.Add(KEY_MISSION_IMPOSSIBLE,"M I S S I O N\nI M P O S S I B L E");
        EN.Add(KEY_ATTEMPTS,"ATTEMPTS");
        EN.Add(KEY_SUCCESSES,"SUCCESSES");
        EN.Add(KEY_GLOBALSTATS,"GLOBAL STATS");


        EN.Add(KEY_PROTECT,"P R O T E C T  T H E  B A L L O O N");

        EN.Add(KEY_CHALLENGE,"COMPLETE X CHALLENCE LEVEL");





              EN.Add(KEY_WATCH_ADS,"WATCH VIDEO");
              EN.Add(KEY_BUY_SUBSCRIPTION,"BUY SUBSCRIPTION");
              EN.Add(KEY_BALLOON,"BALLOON");
              EN.Add(KEY_PROTECTOR,"PROTECTOR");
              EN.Add(KEY_SPACE,"SPACE");
              EN.Add(KEY_REMOVEALLADS,"REMOVE ALL ADS");
              EN.Add(KEY_PREMIUM,"PREMIUM");
              // Upper-casing happens once, at build time: "Special Missions" is stored as "SPECIAL
              // MISSIONS". Entries added without ToUpper keep their case, so KEY_MISSION_COMPLETED
              // stays "Completed".
              EN.Add(KEY_SPECIALMISSIONS,"Special Missions".ToUpper());
              EN.Add(KEY_NEWSKINS,"New Skins".ToUpper());
              EN.Add(KEY_GET,"GET");
              EN.Add(KEY_FREETRIAL,"3 DAYS FREE TRIAL");
              EN.Add(KEY_THENXPRICE,"THEN X% PER WEEK");
              EN.Add(KEY_PREM_ONLY,"Premium Only".ToUpper());




        // Uses the same 43 keys as EN; the order of the Add calls does not affect lookups.
        Dictionary<string,string> ES = new Dictionary<string, string>();
        ES.Add(KEY_RATE_US,"nos califica".ToUpper());
        ES.Add(KEY_RATE_NOW,"Califica ahora".ToUpper());
        ES.Add(KEY_LEVEL,"nivel".ToUpper());
        ES.Add(KEY_SCORE,"Puntuación".ToUpper());
        ES.Add(KEY_FAILED,"ha fallado".ToUpper());
        // Spaces survive upper-casing, so "T e r m i n a d o".ToUpper() is stored as "T E R M I N
        // A D O".
        ES.Add(KEY_COMPLETED,"T e r m i n a d o".ToUpper());
         ES.Add(KEY_MISSION_COMPLETED,"Terminado");
        ES.Add(KEY_CONTINUE,"C o n t i n u a r  ?".ToUpper());
         ES.Add(KEY_CONTINUED,"Continuar".ToUpper());
        ES.Add(KEY_NO_THANKS,"n o,  g r a c i a s".ToUpper());
         ES.Add(KEY_ATTEMPT,"Tentativa".ToUpper());
        ES.Add(KEY_BEST,"mejor".ToUpper());
         // Accented letters are raised as well: "d e s a f í o s" becomes "D E S A F Í O S".
         ES.Add(KEY_CHALLENGES,"d e s a f í o s".ToUpper());
        ES.Add(KEY_SELECT,"seleccionar".ToUpper());
        ES.Add(KEY_SELECTED,"seleccionado".ToUpper());
        ES.Add(KEY_PLAY_X_TIMES,"Juega X Veces");
        ES.Add(KEY_SCORE_X_POINTS,"Puntaje X Puntos");
        ES.Add(KEY_PLAY_WITH_ALL,"Juega con todos los globos!");
        ES.Add(KEY_GAME_OVER,"juego terminado".ToUpper());
        ES.Add(KEY_PLAY_WITH_X_BALLOON,"Jugar con X globos");

        ES.Add(KEY_ENDLESS,"I N T E R M I N A B L E");
        ES.Add(KEY_SEASON,"AGOSTO");
        ES.Add(KEY_START,"START");
        ES.Add(KEY_QUEST,"BÚSQUEDA DE AGOSTO");
        ES.Add(KEY_MISSION_IMPOSSIBLE,"M I S I Ó N\nI M P O S I B L E");
        ES.Add(KEY_ATTEMPTS,"INTENTOS");
        ES.Add(KEY_SUCCESSES,"ÉXITOS");
        ES.Add(KEY_GLOBALSTATS,"ESTADÍSTICAS GLOBALES");

        ES.Add(KEY_PROTECT,"P R O T E G E R  L A  B U R B U J A");




        ES.Add(KEY_WATCH_ADS,"Ver Anuncios".ToUpper());
         ES.Add(KEY_BUY_SUBSCRIPTION,"Comprar Suscripción".ToUpper());
         ES.Add(KEY_BALLOON,"Globo".ToUpper());
         ES.Add(KEY_PROTECTOR,"Protector".ToUpper());
         ES.Add(KEY_SPACE,"Espacio".ToUpper());
         ES.Add(KEY_REMOVEALLADS,"Eliminar todos los anuncios".ToUpper());
         ES.Add(KEY_PREMIUM,"PREMIUM".ToUpper());
         ES.Add(KEY_SPECIALMISSIONS,"Misiones especiales".ToUpper());
         ES.Add(KEY_NEWSKINS,"Nueva piel".ToUpper());
         ES.Add(KEY_GET,"OBTENER".ToUpper());
         ES.Add(KEY_FREETRIAL,"3 días de prueba gratis".ToUpper());
         ES.Add(KEY_THENXPRICE,"Entonces X% por semana");
         ES.Add(KEY_PREM_ONLY,"solamente Premium".ToUpper());
         ES.Add(KEY_CHALLENGE,"COMPLETA X NIVELES DE DESAFÍO");
 







        // German table: same key set, with some entries upper-cased and others kept in mixed case.
        Dictionary<string,string> DE = new Dictionary<string, string>();
        DE.Add(KEY_RATE_US,"Bewerten Sie uns!");
        DE.Add(KEY_RATE_NOW,"Jetzt Bewerten!");
        DE.Add(KEY_LEVEL,"LEVEL");
        DE.Add(KEY_SCORE,"Punkte".ToUpper());
        DE.Add(KEY_FAILED,"Leider nicht geschafft".ToUpper());
        DE.Add(KEY_COMPLETED,"G e s c h a f f t".ToUpper());
        DE.Add(KEY_MISSION_COMPLETED,"Geschafft");
        DE.Add(KEY_CONTINUE,"W e i t e r  ?".ToUpper());
         DE.Add(KEY_CONTINUED,"Weiter".ToUpper());
        // No ToUpper here, so this entry stays in mixed case as "N e i n,   d a n k e", unlike the
        // neighbouring upper-cased entries.
        DE.Add(KEY_NO_THANKS,"N e i n,   d a n k e");
         DE.Add(KEY_ATTEMPT,"Versuch".ToUpper());
        DE.Add(KEY_BEST,"BESTE");
         DE.Add(KEY_CHALLENGES,"H e r a u s f o r d e r u n g e n".ToUpper());
        DE.Add(KEY_SELECT,"Auswählen".ToUpper());
        DE.Add(KEY_SELECTED,"Ausgewählt".ToUpper());
        DE.Add(KEY_PLAY_X_TIMES,"Spiele mindestens X Mal!");
        DE.Add(KEY_SCORE_X_POINTS,"Erreiche X Punkte");
        DE.Add(KEY_PLAY_WITH_ALL,"Spiele mit allen Ballons!");
        DE.Add(KEY_GAME_OVER,"Das Spiel ist aus".ToUpper());
        DE.Add(KEY_PLAY_WITH_X_BALLOON,"Spiel mit X Ballons");

        DE.Add(KEY_ENDLESS,"E N D L O S");
        DE.Add(KEY_SEASON,"AUGUST");
        DE.Add(KEY_START,"START");
        DE.Add(KEY_QUEST,"AUGUST Suche".ToUpper());
        DE.Add(KEY_MISSION_IMPOSSIBLE,"u n m ö g l i c h e\nM i s s i o n".ToUpper());
        DE.Add(KEY_ATTEMPTS,"Versuche".ToUpper());
        DE.Add(KEY_SUCCESSES,"Erfolge".ToUpper());
        DE.Add(KEY_GLOBALSTATS,"globale Statistiken".ToUpper());

        DE.Add(KEY_PROTECT,"S C H Ü T Z E  D E N  B A L L O N");


         DE.Add(KEY_WATCH_ADS,"Sehen Sie Anzeigen".ToUpper());
         DE.Add(KEY_BUY_SUBSCRIPTION,"Abonnement kaufen".ToUpper());
         DE.Add(KEY_BALLOON,"BALLON".ToUpper());
         DE.Add(KEY_PROTECTOR,"Schutz".ToUpper());
         DE.Add(KEY_SPACE,"Raum".ToUpper());
         DE.Add(KEY_REMOVEALLADS,"Alle Anzeigen entfernen".ToUpper());
         DE.Add(KEY_PREMIUM,"PREMIUM".ToUpper());
         DE.Add(KEY_SPECIALMISSIONS,"Spezielle Missionen".ToUpper());
         DE.Add(KEY_NEWSKINS,"Neue Haut".ToUpper());
         DE.Add(KEY_GET,"Erhalten".ToUpper());
         DE.Add(KEY_FREETRIAL,"3 Tage kostenlose Testversion".ToUpper());
         DE.Add(KEY_THENXPRICE,"Dann X% pro Woche");
         DE.Add(KEY_PREM_ONLY,"Nur Premium".ToUpper());
         DE.Add(KEY_CHALLENGE,"SCHLIESSE X HERAUSFORDERUNGEN AB");
 






        // French table. As an example, "é c h o u é".ToUpper() under the invariant culture is
        // stored as "É C H O U É".
        Dictionary<string,string> FR = new Dictionary<string, string>();
        FR.Add(KEY_RATE_US,"évaluez nous".ToUpper());
        FR.Add(KEY_RATE_NOW,"évaluez maintenant".ToUpper());
        FR.Add(KEY_LEVEL,"niveau".ToUpper());
        FR.Add(KEY_SCORE,"SCORE");
        FR.Add(KEY_FAILED,"é c h o u é".ToUpper());
        FR.Add(KEY_COMPLETED,"t e r m i n é".ToUpper());
         FR.Add(KEY_MISSION_COMPLETED,"Terminé");
        FR.Add(KEY_CONTINUE,"C O N T I N U E ?");
         FR.Add(KEY_CONTINUED,"CONTINUE");
        FR.Add(KEY_NO_THANKS,"N o n   m e r c i".ToUpper());
         FR.Add(KEY_ATTEMPT,"Essai".ToUpper());
        FR.Add(KEY_BEST,"meilleur".ToUpper());
         FR.Add(KEY_CHALLENGES,"d é f i".ToUpper());
        FR.Add(KEY_SELECT,"Choisir".ToUpper());
        FR.Add(KEY_SELECTED,"Choisi".ToUpper());
        FR.Add(KEY_PLAY_X_TIMES,"Jouer X fois!");
        FR.Add(KEY_SCORE_X_POINTS,"Marquer X points");
        FR.Add(KEY_PLAY_WITH_ALL,"Jouer avec tous les ballons!");
        FR.Add(KEY_GAME_OVER,"jeu terminé".ToUpper());
        FR.Add(KEY_PLAY_WITH_X_BALLOON,"Jouer avec X ballons");

        FR.Add(KEY_ENDLESS,"I N T E R M I N A B L E");
        FR.Add(KEY_SEASON,"août".ToUpper());
        FR.Add(KEY_START,"début".ToUpper());
        FR.Add(KEY_QUEST,"quête d'août".ToUpper());
        FR.Add(KEY_MISSION_IMPOSSIBLE,"m i s s i o n\n i m p o s s i b l e".ToUpper());
        FR.Add(KEY_ATTEMPTS,"tentatives".ToUpper());
        FR.Add(KEY_SUCCESSES,"succès".ToUpper());
        FR.Add(KEY_GLOBALSTATS,"Stats Globales".ToUpper());

        FR.Add(KEY_PROTECT,"P R O T É G E R  LE  B A L L O N");


        FR.Add(KEY_WATCH_ADS,"Regarder les Annonces".ToUpper());
        FR.Add(KEY_BUY_SUBSCRIPTION,"Acheter un Abonnement".ToUpper());
        FR.Add(KEY_BALLOON,"Ballon".ToUpper());
        FR.Add(KEY_PROTECTOR,"Protecteur".ToUpper());
        FR.Add(KEY_SPACE,"Espace".ToUpper());
        FR.Add(KEY_REMOVEALLADS,"Supprimer toutes les annonces".ToUpper());
        FR.Add(KEY_PREMIUM,"PREMIUM".ToUpper());
        FR.Add(KEY_SPECIALMISSIONS,"Missions Spéciales".ToUpper());
        FR.Add(KEY_NEWSKINS,"Nouvelle peau".ToUpper());
        FR.Add(KEY_GET,"OBTENIR".ToUpper());
        FR.Add(KEY_FREETRIAL,"3 jours d'essai gratuit".ToUpper());
        FR.Add(KEY_THENXPRICE,"Puis X% par semaine".ToUpper());
        FR.Add(KEY_PREM_ONLY,"Premium Seulement".ToUpper());
        FR.Add(KEY_CHALLENGE,"TERMINE X NIVEAUX DE DÉFI");





        // Portuguese table, filled the same way; the upper-cased entries raise accented letters
        // too, so "Nível" becomes "NÍVEL".
        Dictionary<string,string> PT = new Dictionary<string, string>();
        PT.Add(KEY_RATE_US,"nos avalie".ToUpper());
        PT.Add(KEY_RATE_NOW,"avalie agora".ToUpper());
        PT.Add(KEY_LEVEL,"Nível".ToUpper());
        PT.Add(KEY_SCORE,"Ponto".ToUpper());
        PT.Add(KEY_FAILED,"F a l h o u".ToUpper());
        PT.Add(KEY_COMPLETED,"C o n c l u í d o".ToUpper());
         PT.Add(KEY_MISSION_COMPLETED,"Concluído");
        PT.Add(KEY_CONTINUE,"C o n t i n u a r  ?".ToUpper());
         PT.Add(KEY_CONTINUED,"Continuar".ToUpper());
        PT.Add(KEY_NO_THANKS,"N ã o,   o b r i g a d o".ToUpper());
         PT.Add(KEY_ATTEMPT,"Tentativa".ToUpper());
        PT.Add(KEY_BEST,"Melhor".ToUpper());
         PT.Add(KEY_CHALLENGES,"D e s a f i o s".ToUpper());
        PT.Add(KEY_SELECT,"Selecione".ToUpper());
        PT.Add(KEY_SELECTED,"Selecionado".ToUpper());
        PT.Add(KEY_PLAY_X_TIMES,"Jogar X vezes!");
        PT.Add(KEY_SCORE_X_POINTS,"Pontuação X pontos");
        PT.Add(KEY_PLAY_WITH_ALL,"Brincar com todos os balões");
        PT.Add(KEY_GAME_OVER,"fim de jogo".ToUpper());
        PT.Add(KEY_PLAY_WITH_X_BALLOON,"Brincar com X balões");

        PT.Add(KEY_ENDLESS,"I N F I N I T I O");
        PT.Add(KEY_SEASON,"AGOSTO");
        PT.Add(KEY_START,"START");
        PT.Add(KEY_QUEST,"JORNADA DE AGOSTO");
        PT.Add(KEY_MISSION_IMPOSSIBLE,"M I S S Ã O\nI M P O S S Í V E L");
        PT.Add(KEY_ATTEMPTS,"TENTATIVAS");
        PT.Add(KEY_SUCCESSES,"SUCESSOS");
        PT.Add(KEY_GLOBALSTATS,"ESTATUTO GLOBAL");
        PT.Add(KEY_PROTECT,"P R O T E J A  O  B A L Ã O");

        
        PT.Add(KEY_WATCH_ADS,"Ver Anúncios".ToUpper());
        PT.Add(KEY_BUY_SUBSCRIPTION,"Comprar Assinatura".ToUpper());
        
         PT.Add(KEY_BALLOON,"Balão".ToUpper());
         PT.Add(KEY_PROTECTOR,"Protetor".ToUpper());
         PT.Add(KEY_SPACE,"Espaço".ToUpper());
         PT.Add(KEY_REMOVEALLADS,"Remover todos os anúncios".ToUpper());
         PT.Add(KEY_PREMIUM,"PREMIUM".ToUpper());
         PT.Add(KEY_SPECIALMISSIONS,"Missões Especiais".ToUpper());
         PT.Add(KEY_NEWSKINS,"Nova pele".ToUpper());
         PT.Add(KEY_GET,"OBTER".ToUpper());
         PT.Add(KEY_FREETRIAL,"3 DIAS DE TESTE GRATUITO".ToUpper());
         PT.Add(KEY_THENXPRICE,"Então X% por semana".ToUpper());
         PT.Add(KEY_PREM_ONLY,"Apenas Premium".ToUpper());
         PT.Add(KEY_CHALLENGE,"CONCLUA X NÍVEIS DE DESAFIO");





        // Japanese table. Kana and kanji have no case, so the ToUpper calls on its store entries
        // leave the text unchanged.
        Dictionary<string,string> JP = new Dictionary<string, string>();
        JP.Add(KEY_RATE_US,"私たちを評価してください");
        JP.Add(KEY_RATE_NOW,"今すぐ評価する");
        JP.Add(KEY_LEVEL,"レベル");
        JP.Add(KEY_SCORE,"スコア");
        JP.Add(KEY_FAILED,"失 敗");
        JP.Add(KEY_COMPLETED,"完 了 し ま し た");
         JP.Add(KEY_MISSION_COMPLETED,"完了しました");
        JP.Add(KEY_CONTINUE,"持 続 す る ?");
         JP.Add(KEY_CONTINUED,"持 続 す る");
        JP.Add(KEY_NO_THANKS,"結 構 で す");
         JP.Add(KEY_ATTEMPT,"試行");
        JP.Add(KEY_BEST,"ベスト");
         JP.Add(KEY_CHALLENGES,"課 題");
        JP.Add(KEY_SELECT,"選択");
        JP.Add(KEY_SELECTED,"選択された");
        JP.Add(KEY_PLAY_X_TIMES,"X回再生");
        JP.Add(KEY_SCORE_X_POINTS,"スコアXポイント");
        JP.Add(KEY_PLAY_WITH_ALL,"すべての泡で遊ぶ");
        JP.Add(KEY_GAME_OVER,"ゲームオーバー");
        JP.Add(KEY_PLAY_WITH_X_BALLOON,"Xつの風船で遊ぶ");

        JP.Add(KEY_ENDLESS,"無限");
        JP.Add(KEY_SEASON,"8月");
        JP.Add(KEY_START,"新しいレベル");
        JP.Add(KEY_QUEST,"8月の探求");
        JP.Add(KEY_MISSION_IMPOSSIBLE,"不可能な課題");
        JP.Add(KEY_ATTEMPTS,"試み");
        JP.Add(KEY_SUCCESSES,"成功");
        JP.Add(KEY_GLOBALSTATS,"グローバル統計");
         JP.Add(KEY_PROTECT,"バブルを守る");
         

         // ToUpper changes nothing in these Japanese strings; the stored text is the same with or
         // without it.
         JP.Add(KEY_WATCH_ADS,"ウォッチ広告".ToUpper());
         JP.Add(KEY_BUY_SUBSCRIPTION,"購入購読".ToUpper());
         JP.Add(KEY_BALLOON,"バルーン".ToUpper());
         JP.Add(KEY_PROTECTOR,"プロテクター".ToUpper());
         JP.Add(KEY_SPACE,"スペース".ToUpper());
         JP.Add(KEY_REMOVEALLADS,"すべての広告を削除".ToUpper());
         JP.Add(KEY_PREMIUM,"プレミアム".ToUpper());
         JP.Add(KEY_SPECIALMISSIONS,"特別ミッション".ToUpper());
         JP.Add(KEY_NEWSKINS,"新しいスキン".ToUpper());
         JP.Add(KEY_GET,"取得する".ToUpper());
         JP.Add(KEY_FREETRIAL,"3日間無料トライアル".ToUpper());
         JP.Add(KEY_THENXPRICE,"毎週X%回");
         JP.Add(KEY_PREM_ONLY,"プレミアムのみ".ToUpper());
         JP.Add(KEY_CHALLENGE,"チャレンジレベルをX個クリア");





        // Korean table; Hangul has no case, so ToUpper leaves these values unchanged.
        Dictionary<string,string> KR = new Dictionary<string, string>();
        KR.Add(KEY_RATE_US,"우리를 평가하다");
        KR.Add(KEY_RATE_NOW,"지금 평가");
        KR.Add(KEY_LEVEL,"수평");
        KR.Add(KEY_SCORE,"점수");
        KR.Add(KEY_FAILED,"실패한");
        KR.Add(KEY_COMPLETED,"완료된");
         KR.Add(KEY_MISSION_COMPLETED,"완료된");
        KR.Add(KEY_CONTINUE,"계속 ?");
         KR.Add(KEY_CONTINUED,"계속");
        KR.Add(KEY_NO_THANKS,"괜찮습니다");
         KR.Add(KEY_ATTEMPT,"시도");
        KR.Add(KEY_BEST,"베스트");
         KR.Add(KEY_CHALLENGES,"도전");
        KR.Add(KEY_SELECT,"고르다");
        KR.Add(KEY_SELECTED,"선택된");
        KR.Add(KEY_PLAY_X_TIMES,"X 번 플레이.");
        KR.Add(KEY_SCORE_X_POINTS,"점수 X 점");
        KR.Add(KEY_PLAY_WITH_ALL,"모든 풍선으로 재생");
        KR.Add(KEY_GAME_OVER,"게임 끝");
        KR.Add(KEY_PLAY_WITH_X_BALLOON,"X 개의 풍선으로 연주");

        KR.Add(KEY_ENDLESS,"끝없는");
        KR.Add(KEY_SEASON,"팔월");
        KR.Add(KEY_START,"스타트");
        KR.Add(KEY_QUEST,"8 월 퀘스트");
        KR.Add(KEY_MISSION_IMPOSSIBLE,"불가능한\n임무");
        KR.Add(KEY_ATTEMPTS,"시도");
        KR.Add(KEY_SUCCESSES,"성공");
        KR.Add(KEY_GLOBALSTATS,"세계적인 통계");
         KR.Add(KEY_PROTECT,"풍선 보호");
         
         KR.Add(KEY_WATCH_ADS,"광고보기".ToUpper());
         KR.Add(KEY_BUY_SUBSCRIPTION,"구매 구독".ToUpper());
         KR.Add(KEY_BALLOON,"풍선".ToUpper());
         KR.Add(KEY_PROTECTOR,"보호자".ToUpper());
         KR.Add(KEY_SPACE,"공간".ToUpper());
         KR.Add(KEY_REMOVEALLADS,"모든 광고 삭제".ToUpper());
         KR.Add(KEY_PREMIUM,"프리미엄".ToUpper());
         KR.Add(KEY_SPECIALMISSIONS,"특별 임무".ToUpper());
         KR.Add(KEY_NEWSKINS,"새로운 스킨".ToUpper());
         KR.Add(KEY_GET,"받기".ToUpper());
         KR.Add(KEY_FREETRIAL,"3 일 무료 평가판".ToUpper());
         KR.Add(KEY_THENXPRICE,"그 다음 주 당 X%");
         KR.Add(KEY_PREM_ONLY,"프리미엄 전용".ToUpper());
         KR.Add(KEY_CHALLENGE,"챌린지 레벨 X개 완료");


        // Chinese table; as with JP and KR, ToUpper has no effect on these characters.
        Dictionary<string,string> CN = new Dictionary<string, string>();
        CN.Add(KEY_RATE_US,"評價我們");
        CN.Add(KEY_RATE_NOW,"現在就評價吧");
        CN.Add(KEY_LEVEL,"阶段");
        CN.Add(KEY_SCORE,"得分了");
        CN.Add(KEY_FAILED,"失 敗");
        CN.Add(KEY_COMPLETED,"完 成");
         CN.Add(KEY_MISSION_COMPLETED,"完成");
        CN.Add(KEY_CONTINUE,"繼 續 ?");
         CN.Add(KEY_CONTINUED,"繼 續");
        CN.Add(KEY_NO_THANKS,"不 用 了 ， 謝 謝");
         CN.Add(KEY_ATTEMPT,"嘗試");
        CN.Add(KEY_BEST,"最好的");
         CN.Add(KEY_CHALLENGES,"挑 戰");
        CN.Add(KEY_SELECT,"選擇");
        CN.Add(KEY_SELECTED,"选定的");
        CN.Add(KEY_PLAY_X_TIMES,"玩 X 时");
        CN.Add(KEY_SCORE_X_POINTS,"得分了 X 比分");
        CN.Add(KEY_PLAY_WITH_ALL,"玩所有的氣球");
        CN.Add(KEY_GAME_OVER,"游戏结束");
        CN.Add(KEY_PLAY_WITH_X_BALLOON,"玩X个气球");

        CN.Add(KEY_ENDLESS,"无穷");
        CN.Add(KEY_SEASON,"八月");
        CN.Add(KEY_START,"开始");
        CN.Add(KEY_QUEST,"八月任务");
        CN.Add(KEY_MISSION_IMPOSSIBLE,"不可能完成的任务");
        CN.Add(KEY_ATTEMPTS,"尝试");
        CN.Add(KEY_SUCCESSES,"成功");
        CN.Add(KEY_GLOBALSTATS,"全球统计数据");
         CN.Add(KEY_PROTECT,"气球保护");
         CN.Add(KEY_WATCH_ADS,"观看广告".ToUpper());
         CN.Add(KEY_BUY_SUBSCRIPTION,"购买订阅".ToUpper());
         CN.Add(KEY_BALLOON,"气球".ToUpper());
         CN.Add(KEY_PROTECTOR,"保护者".ToUpper());
         CN.Add(KEY_SPACE,"空间".ToUpper());
         CN.Add(KEY_REMOVEALLADS,"删除所有广告".ToUpper());
         CN.Add(KEY_PREMIUM,"额外费用".ToUpper());
         CN.Add(KEY_SPECIALMISSIONS,"特别任务".ToUpper());
         CN.Add(KEY_NEWSKINS,"新皮肤".ToUpper());
         CN.Add(KEY_GET,"得到".ToUpper());
         CN.Add(KEY_FREETRIAL,"3天免费试用".ToUpper());
         CN.Add(KEY_THENXPRICE,"然后每周 X%");
         CN.Add(KEY_PREM_ONLY,"仅限高级版".ToUpper());
         CN.Add(KEY_CHALLENGE,"完成 X 个挑战关卡");



        // Russian table. Cyrillic has case, so "оцените нас".ToUpper() is stored as "ОЦЕНИТЕ НАС".
        Dictionary<string,string> RU = new Dictionary<string, string>();
        RU.Add(KEY_RATE_US,"оцените нас".ToUpper());
        RU.Add(KEY_RATE_NOW,"Оценить сейчас".ToUpper());
        RU.Add(KEY_LEVEL,"ступень".ToUpper());
        // Latin letters inside a Cyrillic string are raised too, giving "ТОЧКИ (POINTS)".
        RU.Add(KEY_SCORE,"точки (points)".ToUpper());
        RU.Add(KEY_FAILED,"н е  с м о г л и".ToUpper());
        RU.Add(KEY_COMPLETED,"з а в е р ш е н о".ToUpper());
         RU.Add(KEY_MISSION_COMPLETED,"завершен");

        RU.Add(KEY_CONTINUE,"П р о д о л ж а т ь ?".ToUpper());
         RU.Add(KEY_CONTINUED,"Продолжать".ToUpper());
        RU.Add(KEY_NO_THANKS,"Н е т ,  с п а с и б о".ToUpper());
         RU.Add(KEY_ATTEMPT,"попытка".ToUpper());
        RU.Add(KEY_BEST,"Лучший".ToUpper());
         RU.Add(KEY_CHALLENGES,"в ы з о в".ToUpper());
        RU.Add(KEY_SELECT,"Выбрать".ToUpper());
        RU.Add(KEY_SELECTED,"выбранный".ToUpper());
        RU.Add(KEY_PLAY_X_TIMES,"играть X раз".ToUpper());
        RU.Add(KEY_SCORE_X_POINTS,"партитура X точки".ToUpper());
        RU.Add(KEY_PLAY_WITH_ALL,"Слушать все воздушные шары");
        RU.Add(KEY_GAME_OVER,"игра закончена");
        RU.Add(KEY_PLAY_WITH_X_BALLOON,"играть с X воздушными шарами");

        RU.Add(KEY_ENDLESS,"БЕСКОНЕЧНЫЙ");
        RU.Add(KEY_SEASON,"АВГУСТ");
        RU.Add(KEY_START,"Начало".ToUpper());
        RU.Add(KEY_QUEST,"АВГУСТ КВЕСТ");
        RU.Add(KEY_MISSION_IMPOSSIBLE,"Н Е В О З М О Ж Н А Я\nМ И С С И Я");
        RU.Add(KEY_ATTEMPTS,"ПОПЫТКИ");
        RU.Add(KEY_SUCCESSES,"ДОСТИЖЕНИЯ");
        RU.Add(KEY_GLOBALSTATS,"ГЛОБАЛЬНЫЕ СТАТИСТИКИ");

        RU.Add(KEY_PROTECT,"ЗАЩИТА ШАРОВ");

        RU.Add(KEY_WATCH_ADS,"Смотреть объявления".ToUpper());
        RU.Add(KEY_BUY_SUBSCRIPTION,"Купить подписку".ToUpper());
        RU.Add(KEY_BALLOON,"воздушный шар".ToUpper());
        RU.Add(KEY_PROTECTOR,"покровитель".ToUpper());
        RU.Add(KEY_SPACE,"Космос".ToUpper());
        RU.Add(KEY_REMOVEALLADS,"Удалить все объявления".ToUpper());
        RU.Add(KEY_PREMIUM,"премия".ToUpper());
        RU.Add(KEY_SPECIALMISSIONS,"Специальные миссии".ToUpper());
        RU.Add(KEY_NEWSKINS,"Новые скины".ToUpper());
        RU.Add(KEY_GET,"ПОЛУЧИТЬ".ToUpper());
        RU.Add(KEY_FREETRIAL,"3 ДНЯ БЕСПЛАТНО".ToUpper());
        RU.Add(KEY_THENXPRICE,"затем X% в неделю");
        RU.Add(KEY_PREM_ONLY,"Только Premium".ToUpper());
        RU.Add(KEY_CHALLENGE,"ПРОЙДИТЕ X УРОВНЕЙ ИСПЫТАНИЙ");




        // Registers each table under its code; these codes are what setNewLanguage accepts and
        // what it passes to SaveLoadManager.setLanguage. A duplicate code would make Add throw,
        // which the fresh all_dics rules out.
        all_dics.Add("EN",EN);
        all_dics.Add("ES",ES);
        all_dics.Add("DE",DE);
        all_dics.Add("FR",FR);
        all_dics.Add("PT",PT);
        all_dics.Add("JP",JP);
        all_dics.Add("KR",KR);
        all_dics.Add("CN",CN);
        all_dics.Add("RU",RU);


        // Restores the device culture after the last ToUpper, so culture-sensitive formatting
        // elsewhere in the game uses the device's settings again.
        System.Globalization.CultureInfo.CurrentCulture = deviceCulture;
        // The saved code must match one of the nine registered codes exactly, case included.
        // Otherwise setNewLanguage leaves crnt_dic null and getValue returns "NULL".
        instance.setNewLanguage(SaveLoadManager.getLanguage());
    }

    /// <summary>
    /// Has three outcomes: the stored text, "ERROR" when the active table lacks KEY, or "NULL" when
    /// there is no active table. Callers can only tell these markers from real text by comparing
    /// strings. A null KEY makes TryGetValue throw ArgumentNullException when a table is active.
    /// </summary>
    public static string getValue (string KEY )
    {
         // The initial empty string is never returned; TryGetValue overwrites value on both paths.
         string value = "";
        if(crnt_dic != null)
        {

         

         // A hit returns the text already shaped at build time (case, spacing, line breaks);
         // nothing is formatted here.
         if(crnt_dic.TryGetValue(KEY,out value))
        {

          return value;
        }
        else
        {
            // The key was not found in the active language's table.
            return "ERROR";
        }


        }
        else
        {
            // No active table, either because nothing has been built yet or because the last
            // setNewLanguage got an unknown code.
            return "NULL";
        }
    }



    /// <summary>
    /// KEY here is a table code such as "FR", not a text key. On a match, crnt_dic becomes that
    /// table, the code is saved and listeners run. On a miss, nothing is saved and no event fires,
    /// but crnt_dic is still overwritten. For example, setNewLanguage("fr") misses because the
    /// lookup is case-sensitive.
    /// </summary>
    public void setNewLanguage(string KEY)
    {
      // The out target is the static field itself. TryGetValue sets it to the found table on a hit
      // and to null on a miss, so a bad code clears the active language until a valid code is set.
      if(all_dics.TryGetValue(KEY,out crnt_dic))
      {
        // Only reached after a successful lookup, so only codes present in all_dics are ever
        // saved.
        SaveLoadManager.setLanguage(KEY);


        // The null check matters because invoking a delegate with no subscribers throws
        // NullReferenceException. Listeners run synchronously, after crnt_dic already holds the
        // new table, so their getValue calls see the new language.
        if(onLangSet != null)
        {
            onLangSet();
        }
        else
        {
             // With no listeners, the switch is only logged, using the code read back from
             // SaveLoadManager.
             Debug.Log("SET NEW LANG : " + SaveLoadManager.getLanguage());
        }
      }
    }



        


        
    
}
