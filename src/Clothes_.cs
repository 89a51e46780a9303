/*
 * Runs a pupil's session against a web service: it checks the game version on wake, logs in by
 * name, loads item sprites and equipped items, shows lessons, and saves outfit and color changes.
 * Every request goes through DownloadMultipleStringsAsync, which shows a loading panel and returns
 * replies in request order. WebDL turns any failed download into the INTERNET_ERROR marker. Login
 * sets the User in me, and nearly every later method reads it, so Refresh, SaveClothes,
 * SetupCustom and the lesson calls need a successful login first. The check strings let
 * SaveClothes send only what changed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using TMPro;
using System.Net;
using System.Collections.Generic;
using System;
using System.IO;
using System.Threading.Tasks;
public class Clothes_ : MonoBehaviour{
	//General Variables

	private const int version = 1;
	/// <summary>
	/// The first Enter press sets this. Only a failed connection, a failed download or an unknown
	/// pupil clear it, so after a successful login Enter does nothing more.
	/// </summary>
	bool enterPressed = false;
	//Inventory
	[HideInInspector]
	public Dictionary<string,Sprite> itens = new Dictionary<string,Sprite>();
	/// <summary>
	/// Last item names and color strings known to be on the server. Refresh seeds them from the
	/// loaded user and SaveClothes compares against them. Colors have the form r,g,b with 0 to 255
	/// integers, e.g. 200,150,100.
	/// </summary>
	string torsoCheck,shoesCheck,legCheck,headCheck,faceCheck,eyesCheck,colorCheck;
	//Login
	[Header("Tela de Login")]
	[SerializeField]
	private TMP_InputField loadfield;
	[Space(20)]
	[SerializeField]
	private Button loadbutton;
	[SerializeField]
	private Button closeError;
	//XP
	private const float xpToLevelUp = 20;
	//User Info

	private User me;
	private UserJ me2; //EXPERIMENTAL
	//Main Components
	[Header("Painel Usuario - Menu")]
	public Image b;
	public Image t,l,h,s,f,e,m,shadows,tracado;
	[Space(20)]
	public TextMeshProUGUI txt;
	public TextMeshProUGUI lvltxt,serietxt;
	[Space(20)]
	public Slider xpslider;
	// Paneis
	[Header("Paineis")]
	public GameObject buttonpannel;
	public GameObject loginpannel;
	public GameObject tabspannel;
	public GameObject galaxypanel;
	public GameObject menupanel;
	public GameObject revisionpanel;
	public GameObject custompanel;
	public GameObject colorpannel;
	public GameObject tutorialpannel;
	public GameObject achievespannel;
	public GameObject achievespopup;
	public GameObject loadingpanel;
    public GameObject errorpanel;
    public GameObject connectionerrorpanel;
    public GameObject updatePanel;
    [Space(20)]
	[SerializeField]
	private GameObject QFE;
	// PRIVATE VAR

	[HideInInspector]
	public AudioSource audioSource;
	[HideInInspector]
	public int oldLvl;

	private async void Awake()
    {
        
		var url = "http://quizgame.example/webservice/index.php?f=retornaversao";
		
		List<string> urlList = new List<string>();
		urlList.Add(url);
		var answer = await DownloadMultipleStringsAsync(urlList);
		// The marker test comes first so a failed download never reaches int.Parse. A reply above
		// version, e.g. 2 against 1, swaps the login panel for the update panel.
		if(answer[0] != "INTERNET_ERROR" && int.Parse(answer[0]) > version)
		{
			print("Please, update your game");
            this.loginpannel.SetActive(false);
			this.updatePanel.SetActive(true);

		}
		
	}
    
    private void Start()
    {
		audioSource = GetComponent<AudioSource>();
		t.sprite = null;
		l.sprite = null;
		txt.text = "";
		loadbutton.onClick.AddListener(()=>{
			TryLogin();
		});
		closeError.onClick.AddListener(()=>{
			errorpanel.SetActive(false);
		});
		
    }
    private async void TryLogin(){
        if(await CheckConnection()){
			Login();
		}
        else{
			connectionerrorpanel.SetActive(true);
			enterPressed = false;

		}
    }
    /// <summary>
    /// The login lookup and the item image request go out in one loading pass; answers[0] is the
    /// user reply and answers[1] the image data.
    /// </summary>
    public async void Login()
    {
        
        //SEND ENTER LOGIN REQUEST
        audioSource.Play();
        List<string> urlList = new List<string>();
        string url = "http://quizgame.example/webservice/index.php?f=tryconnect&n="+UnityWebRequest.EscapeURL(loadfield.text);
        urlList.Add(url);
        url = "http://quizgame.example/webservice/index.php?f=getitemimg";
        urlList.Add(url);
        var answers = await DownloadMultipleStringsAsync(urlList);
        // WebDL has shown the failed download; the pupil may try again.
        if (answers.Contains("INTERNET_ERROR"))
        {
            enterPressed = false;
            return;
        }
        var str = answers[0];
        var img = answers[1];
        // The user reply is '#'-separated: the first field says whether the pupil was found and
        // which screen to show, and the last field holds the serialized user.
        string[] content = str.Split('#');
        for (int i = 0; i < content.Length; i++)
        {
            print("User Info " + i + " : " + content[i]);
        }
        if (content[0] != "e_aluno nao encontrado")
        {
            me = User.LoadFromText(content[content.Length - 1]);
            oldLvl = me.lvl;
        }
        //YOU FOUND YOUR USER, NOW LETS LOGIN
        if (content[0] != "e_aluno nao encontrado")
        {
            loginpannel.SetActive(false);
            Debug.Log("login itens lenght:" + itens.Count);
            // Sprites are fetched only on the first login, through ImageLoader with the user
            // reply. Later logins reuse itens and call ShowLogin directly.
            if (itens.Count <= 0)
            {
                Debug.Log("rodei img loader");
                //LOAD ALL ITEM SPRITES
                await GetComponent<ImageLoader>().LoadImagesAsync(img, this, str);
            }
            else
            {
                Debug.Log("dentro do else do showlogin");
                ShowLogin(str);
            }
            await SetupCustom();
        }
        else
        {
            //YOU FOUND NOTHING
            print("error");
            errorpanel.SetActive(true);
            enterPressed = false;

        }

    }//end of login
	/// <summary>
	/// The first '#' field picks the screen: newbie opens the tutorial, and lessonlist builds the
	/// menu and galaxy panels from all fields. Any other value shows neither, but Refresh still
	/// paints the avatar.
	/// </summary>
	public void ShowLogin(string s){
		print("showlogin:"+s);
		string[] toshow = s.Split('#');
		if(toshow[0] == "newbie"){
			tutorialpannel.SetActive(true);
			tutorialpannel.GetComponent<Tutorial>().Setup(new string[] {"Tut1" , "Tut2", "Tut3"});
		}else if(toshow[0] == "lessonlist"){
			Debug.LogWarning("lesson list");
			menupanel.GetComponent<MenuPanel>().Setup();
			menupanel.SetActive(true);
			galaxypanel.GetComponent<GalaxyPanel>().GeneratePanels(toshow,tabspannel,buttonpannel,this);
		}
		Refresh();
	}
	

	private void OnGUI() {
		if(loadfield.isFocused){
			if(loadfield.text != ""){
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
				{
					// OnGUI can run several times per frame while Enter is down, so the flag lets
					// one press start only one login.
					if(!enterPressed)
					{
						print("You Will Login Now");
						TryLogin();
					}
					enterPressed = true;
				}
			}
		}
	}






	#region WEB STUFF
	/// <summary>
	/// Only a WebException becomes the INTERNET_ERROR marker, and each such failure also shows the
	/// connection error panel.
	/// </summary>
	public async Task<string> WebDL(string url){
		string _info = "";
		using (WebClient wc = new WebClient()) {
			try {
				_info = await wc.DownloadStringTaskAsync(new Uri(url));
				print("CONTENTS: "+_info);
				
			} catch (WebException) {
				_info = "INTERNET_ERROR";
				connectionerrorpanel.SetActive(true);
			}
		}
		return _info;
	}
	/// <summary>
	/// URLs are fetched one at a time, so stringList[i] always answers urlList[i] and callers read
	/// replies by position. A failure does not stop the loop, so there is one entry per URL. The
	/// slider advances after each reply, e.g. 2 of 6.
	/// </summary>
	public async Task<List<string>> DownloadMultipleStringsAsync(List<string> urlList)
	{

		loadingpanel.SetActive(true);
		Loading l = loadingpanel.GetComponent<Loading>();
		l.allFiles = urlList.Count;
		l.currentFiles = 0;
		l.UpdateSlider();
		List<string> stringList = new List<string>();
		foreach (var url in urlList)
		{
			stringList.Add(await WebDL(url));
			l.currentFiles++;
			l.UpdateSlider();
		}
		loadingpanel.SetActive(false);
		
		return stringList;
	}

	public async Task SetStatus(bool boolean){
		string url;
		if(boolean)
			url = "http://quizgame.example/webservice/index.php?f=setstatus&mat="+me.mat;
		else
			url = "http://quizgame.example/webservice/index.php?f=resetstatus&mat="+me.mat;
		await WebDL(url);
	}
	#endregion

	
	/// <summary>
	/// c is a comma list of 0 to 255 integers. eyesorskin 0 tints the eyes, and 1 tints the body
	/// plus a darker shade for shadows, face and outline. Any other value only refreshes the panel.
	/// </summary>
	public void SwapColors(string c,int eyesorskin){
		string[] splitColor = c.Split(',');
		float[] rgb = new float[splitColor.Length];
		for (int i = 0; i<splitColor.Length;i++)
		{
			rgb[i]=System.Int32.Parse(splitColor[i]);
		}
		// eyes == 0
		// skincolor = 1;
		if(eyesorskin == 0){
			print("Change Color 0");
			e.color = new Color(rgb[0]/255f, rgb[1]/255f, rgb[2]/255f, 1f);
		}else if(eyesorskin == 1){
			
				print("Change Color 1");
				var skinColor = new Color(rgb[0]/255f, rgb[1]/255f, rgb[2]/255f, 1f);
				// Each channel is scaled to 70 percent: 200,150,100 gives 140,105,70 before
				// dividing by 255.
				var darker = new Color((rgb[0]*.7f)/255f, (rgb[1]*.7f)/255f, (rgb[2]*.7f)/255f, 1f);
				b.color = skinColor;
				shadows.color = darker;
				f.color = darker;
				tracado.color = darker;
		}
		custompanel.GetComponent<CustomPanel>().Refresh();
		Debug.Log(c);
	}
	/// <summary>
	/// Queues one request per changed item and color, updating each check value as it goes, and
	/// sends them all in one loading pass. Nothing is sent when everything matches.
	/// </summary>
	public async void SaveClothes(){
		List<string> urlList = new List<string>();
		//CHECK FACE
		if(me.face != faceCheck){
			urlList.Add("http://quizgame.example/webservice/index.php?f=checkitem&mat="+me.mat+"&add="+me.face);
			print("save face");
			faceCheck = me.face;
		}
		//CHECK HEAD
		if(me.head != headCheck){
			urlList.Add("http://quizgame.example/webservice/index.php?f=checkitem&mat="+me.mat+"&add="+me.head);
			print("save head");
			headCheck = me.head;
		}
		//CHECK LEG
		if(me.leg != legCheck){
			urlList.Add("http://quizgame.example/webservice/index.php?f=checkitem&mat="+me.mat+"&add="+me.leg);
			print("save leg");
			legCheck = me.leg;
		}
		//CHECK SHOES
		if(me.shoes != shoesCheck){
			urlList.Add("http://quizgame.example/webservice/index.php?f=checkitem&mat="+me.mat+"&add="+me.shoes);
			print("save shoes");
			shoesCheck = me.shoes;
		}
		//CHECK TORSO
		if(me.torso != torsoCheck){
			urlList.Add("http://quizgame.example/webservice/index.php?f=checkitem&mat="+me.mat+"&add="+me.torso);
			print(me.torso);
			print("save torso");
			torsoCheck = me.torso;
		}
		//CHECK COLOR
		var c = Mathf.Round(e.color.r*255)+","+Mathf.Round(e.color.g*255)+","+Mathf.Round(e.color.b*255);
		if(eyesCheck != c){
			
			urlList.Add("http://quizgame.example/webservice/index.php?f=swapcolors&mat="+me.mat+"&eyesorskin="+0+"&color="+ c);
			print("save color eye");
			eyesCheck = c;
		}
		c = Mathf.Round(b.color.r*255)+","+Mathf.Round(b.color.g*255)+","+Mathf.Round(b.color.b*255);
		if(colorCheck != c){
			urlList.Add("http://quizgame.example/webservice/index.php?f=swapcolors&mat="+me.mat+"&eyesorskin="+1+"&color="+c);
			print("save color skin");
			colorCheck = c;
		}



		if(urlList.Count > 0){
			// A failed save marks nothing as saved, so the next save sends it all again.
			if((await DownloadMultipleStringsAsync(urlList)).Contains("INTERNET_ERROR")){
				faceCheck = headCheck = legCheck = shoesCheck = torsoCheck = eyesCheck = colorCheck = null;
				return;
			}
			

			if(me.face != faceCheck){
				
				faceCheck = me.face;
			}
			//CHECK HEAD
			if(me.head != headCheck){
				
				headCheck = me.head;
			}
			//CHECK LEG
			if(me.leg != legCheck){
				
				legCheck = me.leg;
			}
			//CHECK SHOES
			if(me.shoes != shoesCheck){
				
				shoesCheck = me.shoes;
			}
			//CHECK TORSO
			if(me.torso != torsoCheck){
				
				torsoCheck = me.torso;
			}
			//CHECK COLOR
			c = Mathf.Round(e.color.r*255)+","+Mathf.Round(e.color.g*255)+","+Mathf.Round(e.color.b*255);
			if(eyesCheck != c){
				eyesCheck = c;
			}
			c = Mathf.Round(b.color.r*255)+","+Mathf.Round(b.color.g*255)+","+Mathf.Round(b.color.b*255);
			if(colorCheck != c){
				colorCheck = c;
			}

		}
    }
	public async Task SetupCustom(){
		List<string> urlList = new List<string>();
		//PEGA TORSO
		var url = "http://quizgame.example/webservice/index.php?f=getitem&mat="+me.mat+"&type=TORSO";
		urlList.Add(url);
		//PEGA SAPATOS
		url = "http://quizgame.example/webservice/index.php?f=getitem&mat="+me.mat+"&type=SHOES";
		urlList.Add(url);
		//PEGA LEGS
		url = "http://quizgame.example/webservice/index.php?f=getitem&mat="+me.mat+"&type=LEGS";
		urlList.Add(url);
		//PEGA HEAD
		url = "http://quizgame.example/webservice/index.php?f=getitem&mat="+me.mat+"&type=HEAD";
		urlList.Add(url);
		//PEGA FACE
		url = "http://quizgame.example/webservice/index.php?f=getitem&mat="+me.mat+"&type=FACE";
		urlList.Add(url);
		//PEGA COLORS
		url = "http://quizgame.example/webservice/index.php?f=getcolors";
		urlList.Add(url);
		
		// Replies arrive as torso, shoes, legs, head, face, colors, and Setup takes the colors
		// reply before the face reply, hence indexes 5 then 4.
		List<string> _list = await DownloadMultipleStringsAsync(urlList);
		//TA PASSANDO OS ITEMS
		custompanel.GetComponent<CustomPanel>().Setup(_list[0],_list[1],_list[2],_list[3],_list[5],_list[4]);
	}
	/// <summary>
	/// The first folder word found in add decides the slot, tested in the order face, head, legs,
	/// shoes, torso. add must already be a key in itens, or the lookup throws. A name equal to the
	/// current one only refreshes the panel.
	/// </summary>
	public void CheckSwapedItem(string add){
        #region ITENS
        if (add.Contains("Boneco"))
        {
            if (me.face != add)
            {
                me.face = add;
                // A face also swaps the e and m images, loaded from Resources as the face name
                // plus p and plus m.
                f.sprite = itens[me.face];
                var ef = Resources.Load<Sprite>(me.face + "p");
                var mf = Resources.Load<Sprite>(me.face + "m");
                this.e.sprite = ef;
                this.m.sprite = mf;
            }
        }
        else if (add.Contains("Cabeca"))
        {
            if (me.head != add)
            {
                me.head = add;
                h.sprite = itens[me.head];
            }
        }
        else if (add.Contains("Calcas"))
        {
            if (me.leg != add)
            {
                me.leg = add;
                l.sprite = itens[me.leg];
            }
        }
        else if (add.Contains("Sapatos"))
        {
            if (me.shoes != add)
            {
                me.shoes = add;
                s.sprite = itens[me.shoes];
            }
        }
        else if (add.Contains("Torso"))
        {
            if (me.torso != add)
            {
                me.torso = add;
                t.sprite = itens[me.torso];
            }
        }
        #endregion
        custompanel.GetComponent<CustomPanel>().Refresh();
    }//end of CheckSwapedItem

	public async void LoadLesson(int l){
		Lesson le = await LoadMyLesson(l);
		QFE.SetActive(true);
		QFE.GetComponent<QuestionFrontEnd>().SetLesson(le,this);

	}
	/// <summary>
	/// The single reply is joined into one string and handed to Lesson.LoadFromText.
	/// </summary>
	public async Task<Lesson> LoadMyLesson(int id){
		print("Lesson ID: "+id);
		List<string> urlList = new List<string>();
		var url = "http://quizgame.example/webservice/index.php?f=getlesson&n="+id;
		urlList.Add(url);
		var str = await DownloadMultipleStringsAsync(urlList);
		string str2 = "";
		for (var i=0; i<str.Count;i++){
			str2 += str[i];
		}
		Debug.Log("Lesson Contents :"+str2);
		return Lesson.LoadFromText(str2);
	}

	/// <summary>
	/// Hides the revision panel while the XP and lesson requests run. It then shows the panel
	/// again, set up with the reply held in premios.
	/// </summary>
	public async void SendLessonDone(string acertos,Lesson le){
		revisionpanel.SetActive(false);
		print(me.points);
		var urlList = new List<string>();
		//GAIN XP FIRST
		var query2 = "http://quizgame.example/webservice/index.php?f=setxp&xp="+me.points+"&lvl="+me.lvl+"&mat="+me.mat;
		urlList.Add(query2);
		var query = "http://quizgame.example/webservice/index.php?f=lessondone&mat=";
		urlList.Add(query);
		query += UnityWebRequest.EscapeURL(me.mat);
		query += "&lid=";
		query += UnityWebRequest.EscapeURL(le.id.ToString());
		query += "&mark=";
		query += UnityWebRequest.EscapeURL(acertos);
		await DownloadMultipleStringsAsync(urlList);//GANHAR XP
		await WebDL(query2);
		var premios = await WebDL(query);//MANDAR CONCLUIR
		Debug.Log(premios);
		revisionpanel.SetActive(true);
		revisionpanel.GetComponent<RevisionPanel>().Setup(premios);
	}
	public async void LoadAchieves(){
		var urlList = new List<string>();			
		var url = "http://quizgame.example/webservice/index.php?f=achieves&mat="+me.mat;
		urlList.Add(url);
		var str = await DownloadMultipleStringsAsync(urlList);
		string str2 = "";
		for (var i=0; i<str.Count;i++){
			str2 += str[i];
		}
		achievespannel.transform.Find("PANEL").GetComponent<AchievementScript>().Setup(str2);
		
	}
	/// <summary>
	/// Paints the whole avatar from me and seeds every check value, so a SaveClothes right after
	/// login sends nothing. Every item name in me must be a key in itens.
	/// </summary>
	private void Refresh(){
		//SET VER PARA NÃO FACE
		var ef = Resources.Load<Sprite>(me.face + "p");
		var mf = Resources.Load<Sprite>(me.face + "m");
		headCheck = me.head;
		h.sprite = itens[me.head];
		legCheck = me.leg;
		l.sprite = itens[me.leg];
		torsoCheck = me.torso;
		t.sprite = itens[me.torso];
		shoesCheck = me.shoes;
		s.sprite = itens[me.shoes];
		faceCheck = me.face;
		f.sprite = itens[me.face];
		e.sprite = ef;
		m.sprite = mf;
		h.preserveAspect = true;
		t.preserveAspect = true;
		l.preserveAspect = true;
		s.preserveAspect = true;
		f.preserveAspect = true;
		e.preserveAspect = true;
		m.preserveAspect = true;
		// me.body holds the skin and eye colors split by '?', each channel split by '$':
		// 200$150$100?30$60$90 gives skin 200,150,100 and eyes 30,60,90.
		string[] colors = me.body.Split('?');
		string[] skinRGB = colors[0].Split('$');
		string[] eyeRGB = colors[1].Split('$');

		//SET COLORS
		Color skinColor = new Color(float.Parse(skinRGB[0])/255, float.Parse(skinRGB[1])/255, float.Parse(skinRGB[2])/255, 255);
		// Uses the same rounded r,g,b form that SaveClothes builds, so an unchanged skin color
		// compares equal.
		colorCheck = Mathf.Round(skinColor.r*255)+","+Mathf.Round(skinColor.g*255)+","+Mathf.Round(skinColor.b*255);
		b.color = skinColor;
		var darker = new Color(float.Parse(skinRGB[0])*.7f/255, float.Parse(skinRGB[1])*.7f/255, float.Parse(skinRGB[2])*.7f/255, 255);
		shadows.color = darker;
		f.color = darker;
		tracado.color = darker;
    		        		
		e.color =  new Color(float.Parse(eyeRGB[0])/255, float.Parse(eyeRGB[1])/255, float.Parse(eyeRGB[2])/255, 255);
		eyesCheck = Mathf.Round(e.color.r*255)+","+Mathf.Round(e.color.g*255)+","+Mathf.Round(e.color.b*255);
		//NAME,XP,LVL
		txt.text = me.name;
		lvltxt.text = "Nível "+me.lvl;
		serietxt.text = me.serie + "º Ano";
		// Shows progress inside the current level at 20 points per level: level 3 with 50 points
		// gives (50 - 40) / 20 = 0.5.
		xpslider.value = ((me.points - ((me.lvl-1)*xpToLevelUp))/xpToLevelUp);
		//CHECAR PANEL DE ROUPAS
		custompanel.GetComponent<CustomPanel>().Refresh();
	}
    public int GetCurLvl(){
		return me.lvl;
	}
	public void GainXP(int value){
		me.points += value;
		// The threshold is 20 times the current level and is tested once, so one call raises the
		// level by at most one. For example, level 2 with 38 points plus 5 reaches 43, passes 40,
		// becomes level 3, and the slider reads 0.15.
		if(me.points >= (xpToLevelUp * me.lvl)){
			me.lvl++;
			lvltxt.text = "Nível "+me.lvl;
		}
		xpslider.value = ((me.points - ((me.lvl-1)*xpToLevelUp))/xpToLevelUp);
	}

	/// <summary>
	/// Any non-empty reply counts as connected. GetHtmlFromUri returns an empty string on any
	/// exception or a status outside the 2xx check.
	/// </summary>
	private async Task<bool> CheckConnection(){
		if(await GetHtmlFromUri("http://quizgame.example") == ""){
			print("Sem Conexão");
			return false;
		}else{
			print("Com Conexão");
			return true;
		}
	}
	async Task<string> GetHtmlFromUri(string resource)
	{
		string html = string.Empty;
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		try
		{
			using (HttpWebResponse resp = (HttpWebResponse)await req.GetResponseAsync())
			{
				bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if (isSuccess)
				{
					using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
					{
						//Only the first few characters are read, enough to tell a response arrived
						char[] cs = new char[5];
						sr.Read(cs, 0, cs.Length);
						// All five slots are appended even when fewer characters were read, so any
						// successful response yields a non-empty string.
						foreach (char ch in cs)
						{
							html += ch;
						}
					}
				}
			}
		}
		catch
		{
			return "";
		}
		return html;
	}
}//end of class
