/*
 * Runs the tutorial scene as a small state machine held in Etat. State 0 draws a six-entry menu
 * driven by mouse position and JOY_A. State 1 builds the help bar. State 2 steps through the
 * chosen lesson's captions, each with its own fading image. State 3 removes the image renderer and
 * returns to the menu. Init must run before Update, because it fills the menu strings for the
 * current language and resets the selection. LoadTutoImage swaps the single SpriteRenderer kept in
 * sc, and Free releases it and restores Escape-to-quit.
 */
using UnityEngine;

public static class TutorialScript {
	static int AudioChannel;

        static int vsyncprevious=0;
        static int frprevious=0;

        /// <summary>
        /// Scene state read by Update: 0 menu, 1 help-bar setup, 2 lesson playback, 3 cleanup; the
        /// exit entry sets 1000, which no branch handles, so nothing more is drawn or read once the
        /// exit is requested.
        /// </summary>
        static int Etat=0;

        // on prévoit 6 choix dans le premier menu (et on centralise leur declaration)
        static string[] menu=new string[6];

        //---------------------------------------------------------------------------------
	// LOAD ET PREPARE LA TEXTURE POUR LE DESSIN DES IMAGES SUIVANTES
	//---------------------------------------------------------------------------------
	static SpriteRenderer sc=null;
	/// <summary>
	/// Destroys any previous renderer first, so at most one image renderer exists, then loads the
	/// texture named from the lesson and step, e.g. tn=2, n=3 gives "tuto2-3".
	/// </summary>
	public static void LoadTutoImage(int tn,int n) {
		if (sc!=null) { GameObject.DestroyImmediate(sc); sc=null;}
		Texture2D mitu=(Texture2D)Resources.Load("tuto" + tn +"-" + n,typeof(Texture2D));
		// Three parameter sets with different blending and render queues; Update only selects
		// index 0 (alpha blending, queue 4001) for the image.
		SpriteRenderer.RenderingParameters[] MyRender=new SpriteRenderer.RenderingParameters[3] ;
		MyRender[0]=new SpriteRenderer.RenderingParameters() ;
		MyRender[0].blending=SpriteRenderer.Blending.Alpha ;
		MyRender[0].renderQueue=4001 ;
		MyRender[0].autoResetList=true ;
		MyRender[0].quadCount=128 ;

		MyRender[1]=new SpriteRenderer.RenderingParameters() ;
		MyRender[1].blending=SpriteRenderer.Blending.AlphaAdditive ;
		MyRender[1].renderQueue=4004 ;
		MyRender[1].autoResetList=true ;
		MyRender[1].quadCount=64 ;

		MyRender[2]=new SpriteRenderer.RenderingParameters() ;
		MyRender[2].blending=SpriteRenderer.Blending.Alpha ;
		MyRender[2].renderQueue=4003 ;
		MyRender[2].autoResetList=true ;
		MyRender[2].quadCount=128 ;

		// The renderer is a component added to the 2D camera object, so it must be removed with
		// DestroyImmediate in LoadTutoImage, state 3 and Free.
		sc=GameController.TheCamera2D.AddComponent<SpriteRenderer>();
		sc.Initialize(SpriteRenderer.CameraType.CameraType2D,GameController.LAYER.SPRITE2D,128,MyRender,2);	// Two Packs
		sc.AddInfo(tutoTextureInfo.textureInfo ,new Texture2D[] {mitu});
	}

        //---------------------------------------------------------------------------------
	// INITIALISE LE TUTORIAL
	//---------------------------------------------------------------------------------
        public static void	Init() {
	// Escape is not the quit key while the tutorial runs; Free sets it back to true.
	GameController.EscapeIsQuit=false;
	GameController.InitPhaseGameDone=true;
	GameController.VblCounter_Display=0 ;
	GameController.WantExit=false;
	GameController.SpeedFade=-1.0f;		
	// An all-ones JoyRebond marks every button as already consumed, so a press still held from the
	// previous scene does not pick a menu entry on the first frame.
	TheJoyScript.JoyRebond=0xFFFFFFFFU;
	GameController.TheCamera.transform.position=new Vector3(0.0f,0.0f,0.0f);
	GameController.TheCamera.transform.rotation=Quaternion.identity ;
	MusicManagerScript.ChangeMood(MusicManagerScript.Mood.Title,true);
	TheJoyScript.JoyButton=0;
	TheJoyScript.JoyRebond=0xFFFFFFFFU;
	Etat=0;
	
	// Each language block fills all six entries; for any other language the array keeps its
	// earlier contents, which are null on the first run.
	if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.ENGLISH) {
		menu[0]="How to navigate" ;
		menu[1]="How to attack" ;
		menu[2]="How to do a super skill" ;
		menu[3]="How to use items" ;
		menu[4]="About Action-Breaks" ;
		menu[5]="Back to Title" ;
	};

	if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.JAPANESE) {
		menu[0]="移動方法" ;
		menu[1]="攻撃方法" ;
		menu[2]="スーパースキルの使い方" ;
		menu[3]="アイテムの使用方法" ;
		menu[4]="アクションブレークについて" ;
		menu[5]="タイトルに戻る" ;
	}

	if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.FRENCH) {
		menu[0]="Comment se deplacer" ;
		menu[1]="Comment attaquer" ;
		menu[2]="Comment faire un super-skill" ;
		menu[3]="Comment utiliser les objets" ;
		menu[4]="A propos des Action-Breaks" ;
		menu[5]="Retour sur la page titre" ;
	}
	// The highlight starts on the first entry and DelayCpt at zero, so the first click is accepted
	// at once.
	choice=0;
	DelayCpt=0.0f;	
	TheJoyScript.ResetVButton();
	}	

	static int choice=0;

	//---------------------------------------------------------------------------------
	// SCENE TUTORIAL
	//---------------------------------------------------------------------------------
	static float cpt=0.0f;
	static float DelayCpt=0.0f;	// Compteur pour eviter d'enchainer trop vite les touches.
	static float CurrentTime=0.0f;
	/// <summary>
	/// TotalList counts the captions filled for the chosen lesson and CurrentList is the one shown;
	/// playback ends when CurrentList reaches TotalList.
	/// </summary>
	static int TotalList=0;
	static int CurrentList=0;
	/// <summary>
	/// Index of the caption whose sound and image were last triggered; -1 guarantees a mismatch so
	/// step 0 loads its image.
	/// </summary>
	static int TextSound=0;
	static int TutoNumber=0;
	static Color TutoColor;
	/// <summary>
	/// Capacity of ten captions per lesson; the longest lesson fills seven.
	/// </summary>
	static float[] ListDelay=new float[10];
	static string[] ListText=new string[10];

	/// <summary>
	/// Called once per frame with the frame time; every state draws through the shared overlay
	/// renderer taken from GameController.
	/// </summary>
	public static void	Update(float dt) {
	SpriteRenderer TheSpriteOverlay=GameController.SpriteOverlay ;

        // Gere les evenements de la scene
	// Etat=0 Menu principal
	// Etat=1 Preparer la barre d'aide
	// Etat=2 Afficher le texte expliquatif et les images
	// Etat=3 Revenir au menu

	if (Etat==0) {
    	// Counts down the 0.1 s lockout set when the highlight moves.
    	if (DelayCpt>0.0f) { DelayCpt-=dt;}
 	// Top row is at y=200 and each next row is 64 lower, giving rows at 200, 264, 328, 392, 456
 	// and 520.
 	float y0=200;
	
	TheSpriteOverlay.SetRenderingParametersIndex(2);
	// The loop also stops when a lesson starts, so later rows are not drawn or tested in that
	// frame.
	for(int i=0;i<6 && Etat==0 ; i++) {
		UnityEngine.Color32 mycol=new Color32(160,160,160,255);
		// The highlighted row gets two mirrored red gradients: the left box spans x 290 to 640
		// rising from alpha 0 to 200, the right one spans 640 to 990 falling back, so they meet
		// under the centred text.
		if (i==choice) {mycol=new Color32(255,255,0,255); 
			Color32[] Color4BoxInfo = new Color32[4] ;
			Color4BoxInfo[0]=new Color32(255,0,0,0);
			Color4BoxInfo[1]=new Color32(255,0,0,200);
			Color4BoxInfo[2]=new Color32(255,0,0,0);
			Color4BoxInfo[3]=new Color32(255,0,0,200);
			TheSpriteOverlay.Insert2DBox32(new Vector3(290.0f,y0-16,0.0f),350,52,Color4BoxInfo );
			Color4BoxInfo[0]=new Color32(255,0,0,200);
			Color4BoxInfo[1]=new Color32(255,0,0,0);
			Color4BoxInfo[2]=new Color32(255,0,0,200);
			Color4BoxInfo[3]=new Color32(255,0,0,0);
			TheSpriteOverlay.Insert2DBox32(new Vector3(640.0f,y0-16,0.0f),350,52,Color4BoxInfo );
		};
		TheSpriteOverlay.Insert2DFont32(0,new Vector3(640.0f,y0,0.0f),new Vector3(1.0f,1.0f,1.0f),mycol,menu[i],FontStyle.Bold,true) ;
		// Hit test is a 400-wide, 60-tall band around the row centre (x 440 to 840, y0 plus or
		// minus 30); rows are 64 apart, so bands never overlap.
		if (TheJoyScript.MousePosition.x>=(640-200) && TheJoyScript.MousePosition.x<=(640+200) && TheJoyScript.MousePosition.y>=(y0-30) && TheJoyScript.MousePosition.y<=(y0+30)) {
			if (i!=choice) {
				// Clicking a different row only moves the highlight. It then sets DelayCpt to 0.1,
				// so the launch check below fails in the same frame. Example: with choice 0,
				// clicking row 2 makes choice 2, and a later click on row 2 starts lesson 3.
				if ((DelayCpt<=0.0f) && ((TheJoyScript.JoyButton & TheJoyScript.JOY_A)!=0)) {
					choice=i;
		                        GameController.PlayExtra2D(GameController.GCO.Sound_Change,0.5f,1.0f,0.0f);
					DelayCpt=0.1f;
					// Setting JOY_A in JoyRebond marks the click as consumed, so holding the
					// button does not keep changing the choice or launch a lesson on the next
					// frame.
					TheJoyScript.JoyRebond|=TheJoyScript.JOY_A ;
					}
			}
		// Reached only while hovering, so a lesson starts only when the pointer is over the
		// highlighted row and the lockout has expired.
		if (((TheJoyScript.JoyButton & TheJoyScript.JOY_A)!=0) && (DelayCpt<=0.0f)) {
			TheJoyScript.JoyRebond|=TheJoyScript.JOY_A ;
			// Counters are reset before a case refills the caption arrays from index 0.
			TotalList=0 ;
			CurrentList=0;
			CurrentTime=0.0f;
			TextSound=-1;
			// Cases 0 to 4 set TutoNumber 1 to 5, which becomes the prefix of the image names;
			// case 5 leaves the tutorial.
			switch(choice) {
				case 0:
				Etat=1 ;
				TutoNumber=1;
				// If the language matches none of the three blocks, TotalList stays 0 and state 2
				// moves straight to cleanup, returning to the menu.
				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.ENGLISH) {
					// The post-increment writes each delay and text to the same index, then
					// advances TotalList to the next free slot.
					ListDelay[TotalList]=7.0f ;ListText[TotalList++] ="Use the 4 arrow keys to move the camera around the cursor" ;
					ListDelay[TotalList]=11.0f;ListText[TotalList++] ="Click on the grid to move your cursor and select units" ;
					ListDelay[TotalList]=16.0f;ListText[TotalList++] ="Click on the grid where is your character to activate the main menu" ;
					ListDelay[TotalList]=19.0f;ListText[TotalList++] ="Select MOVE and click on the grids to decide the path to follow" ;
					ListDelay[TotalList]=23.0f;ListText[TotalList++] ="Click once more on the destination grid to validate the path" ;
					ListDelay[TotalList]=26.0f;ListText[TotalList++] ="Click on the green arrows to oriente your character" ;
					ListDelay[TotalList]=28.0f;ListText[TotalList++] ="Select END when you want to end your turn" ;
				};

				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.JAPANESE) {
					ListDelay[TotalList]=7.0f ;ListText[TotalList++] ="カーソルの周りにカメラを移動するために4つの矢印キーを使用してください" ;
					ListDelay[TotalList]=11.0f;ListText[TotalList++] ="カーソルを移動したりユニットを選択するためにはマス目をクリックしてください" ;
					ListDelay[TotalList]=16.0f;ListText[TotalList++] ="メインメニューを有効にするにはあなたのキャラクターがいるマス目をクリックしてください" ;
					ListDelay[TotalList]=19.0f;ListText[TotalList++] ="移動を選択し、目的地を決定するためにマス目ををクリックしてください" ;
					ListDelay[TotalList]=23.0f;ListText[TotalList++] ="進路を確定するために、目的地のマス目をさらにクリックしてください" ;
					ListDelay[TotalList]=26.0f;ListText[TotalList++] ="あなたのキャラクターの方向を決定するためにグリーンの矢印をクリックしてください" ;
					ListDelay[TotalList]=28.0f;ListText[TotalList++] ="ターンを終了するには終了を選択してください "  ;
				}

				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.FRENCH) {
					ListDelay[TotalList]=7.0f ;ListText[TotalList++] ="Utilisez les 4 fleches pour déplacer la camera autour du curseur" ;
					ListDelay[TotalList]=11.0f;ListText[TotalList++] ="Cliquez sur les cases pour déplacer votre curseur ou sélectionner des unités" ;
					ListDelay[TotalList]=16.0f;ListText[TotalList++] ="Cliquez sur la case ou se trouve votre personnage pour activer le menu principal" ;
					ListDelay[TotalList]=19.0f;ListText[TotalList++] ="Choisissez DEPLACER et cliquez sur les cases pour decider du chemin à suivre" ;
					ListDelay[TotalList]=23.0f;ListText[TotalList++] ="Cliquez une fois de plus aur la case finale pour valider la destination" ;
					ListDelay[TotalList]=26.0f;ListText[TotalList++] ="Cliquez sur la petite fleche verte pour decider de l'orientation de votre personnage" ;
					ListDelay[TotalList]=28.0f;ListText[TotalList++] ="Choisissez TERMINER pour finir votre tour de jeu" ;
				}
				break;
				case 1:
				Etat=1 ;
				TutoNumber=2;
				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.ENGLISH) {
					ListDelay[TotalList]=4.0f ;ListText[TotalList++] ="Select ATTACK from the main menu" ;
					ListDelay[TotalList]=6.2f;ListText[TotalList++] ="Click once on the grid to select the unit you want to attack" ;
					ListDelay[TotalList]=10.6f;ListText[TotalList++] ="Click once more on the grid to validate the unit" ;
					ListDelay[TotalList]=13.0f;ListText[TotalList++] ="Select the different attacks you want to use" ;
					ListDelay[TotalList]=17.7f;ListText[TotalList++] ="Click the ATTACK button to validate" ;
					ListDelay[TotalList]=18.8f;ListText[TotalList++] ="The character is attacking the selected unit" ;
				};

				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.JAPANESE) {
					ListDelay[TotalList]=4.0f ;ListText[TotalList++] ="メニューからアタックを選択してください" ;
					ListDelay[TotalList]=6.2f;ListText[TotalList++] ="あなたが攻撃したいユニットを選択するために一度ボックスをクリックしてください" ;
					ListDelay[TotalList]=10.6f;ListText[TotalList++] ="あなたの選択を決定するためにもう一度クリックしてください" ;
					ListDelay[TotalList]=13.0f;ListText[TotalList++] ="使用するアタックを選択してください" ;
					ListDelay[TotalList]=17.7f;ListText[TotalList++] ="決定するためにアタックのボタンをクリックしてください" ;
					ListDelay[TotalList]=18.8f;ListText[TotalList++] ="あなたのキャラクターは選択したユニットにの攻撃を開始します" ;
				}

				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.FRENCH) {
					ListDelay[TotalList]=4.0f ;ListText[TotalList++] ="Choisissez ATTAQUER dans le menu principal" ;
					ListDelay[TotalList]=6.2f;ListText[TotalList++] ="Cliquez une fois sur la case pour selectionner l'unité que vous souhaitez attaquer" ;
					ListDelay[TotalList]=10.6f;ListText[TotalList++] ="Cliquez une fois de plus pour valider votre choix" ;
					ListDelay[TotalList]=13.0f;ListText[TotalList++] ="Choisissez les attaques que vous voulez utiliser" ;
					ListDelay[TotalList]=17.7f;ListText[TotalList++] ="Clicquez sur le bouton ATTAQUE pour valider" ;
					ListDelay[TotalList]=18.8f;ListText[TotalList++] ="Votre personnage lance son attaque sur l'unité choisie" ;
				}
				break;
				case 2:
				Etat=1 ;
				TutoNumber=3;
				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.ENGLISH) {
					ListDelay[TotalList]=2.2f ;ListText[TotalList++] ="From the ATTACK MENU, select PUNCH + PUNCH + KICK + KICK" ;
					ListDelay[TotalList]=9.0f;ListText[TotalList++] ="Click the ATTACK button to validate" ;
					ListDelay[TotalList]=10.5f;ListText[TotalList++] ="The character is attacking the selected unit" ;
				};

				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.JAPANESE) {
					ListDelay[TotalList]=2.2f ;ListText[TotalList++] ="アタックのメニューからパンチ +パンチ +キック +キックを選択してください" ;
					ListDelay[TotalList]=9.0f;ListText[TotalList++] ="確定するためにアタックのボタンをクリックしてください" ;
					ListDelay[TotalList]=10.5f;ListText[TotalList++] ="あなたのキャラクターは選択したユニッ攻撃を開始します" ;
				}

				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.FRENCH) {
					ListDelay[TotalList]=2.2f ;ListText[TotalList++] ="Dans le menu ATTAQUE, choisissez PUNCH + PUNCH + KICK + KICK" ;
					ListDelay[TotalList]=9.0f;ListText[TotalList++] ="Clicquez sur le bouton ATTAQUE pour valider" ;
					ListDelay[TotalList]=10.5f;ListText[TotalList++] ="Votre personnage lance son attaque sur l'unité choisie" ;
				}
				break;
				case 3:
				Etat=1 ;
				TutoNumber=4;
				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.ENGLISH) {
					ListDelay[TotalList]=1.7f ;ListText[TotalList++] ="From the ITEMS MENU, select your item" ;
					ListDelay[TotalList]=3.8f ;ListText[TotalList++] ="Click on the USE button to validate your choice" ;
					ListDelay[TotalList]=10.5f;ListText[TotalList++] ="Click on the grid to select the unit you want to use your ITEM on" ;
				};

				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.JAPANESE) {
					ListDelay[TotalList]=1.7f ;ListText[TotalList++] ="インベントリーメニューからあなたのアイテムを選択してください" ;
					ListDelay[TotalList]=3.8f ;ListText[TotalList++] ="選択した内容を確定するために使用のボタンをクリックしてください" ;
					ListDelay[TotalList]=10.5f;ListText[TotalList++] ="このアイテムを使用するユニットを選択するために、マス目をクリックしてください" ;
				}

				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.FRENCH) {
					ListDelay[TotalList]=1.7f ;ListText[TotalList++] ="Depuis le menu OBJETS, choisissez votre objet" ;
					ListDelay[TotalList]=3.8f ;ListText[TotalList++] ="Cliquez sur le bouton UTILISER pour valider votre choix" ;
					ListDelay[TotalList]=10.5f;ListText[TotalList++] ="Cliquez sur la case pour selectionner l'unité qui utilisera cet objet" ;
				}
				break;
				case 4:
				Etat=1 ;
				TutoNumber=5;
				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.ENGLISH) {
					ListDelay[TotalList]=1.0f ;ListText[TotalList++] ="Based on the path you have decided, units can be aware of your movement" ;
					ListDelay[TotalList]=5.0f;ListText[TotalList++] ="In that event, an ACTION BREAK alert will be displayed along your path" ;
					ListDelay[TotalList]=10.5f ;ListText[TotalList++] ="Throwing the dices will decide the probability to be intercepted" ;
					ListDelay[TotalList]=16.8f;ListText[TotalList++] ="The unit is doing an ACTION BREAK on the main character" ;
				};

				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.JAPANESE) {
					ListDelay[TotalList]=1.0f ;ListText[TotalList++] ="選択した進路によってユニットがあなたの存在が見えて、あなたを停止させることもできます" ;
					ListDelay[TotalList]=5.0f;ListText[TotalList++] ="この場合、アクションブレークの警告が表示されます" ;
					ListDelay[TotalList]=10.5f ;ListText[TotalList++] ="サイコロを投げた結果" ;
					ListDelay[TotalList]=16.8f;ListText[TotalList++] ="このユニットはメインキャラクターにアクションブレークします" ;
				}

				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.FRENCH) {
					ListDelay[TotalList]=1.0f ;ListText[TotalList++] ="Suivant le chemin choisi, les unités peuvent vous voir arriver et vous arreter" ;
					ListDelay[TotalList]=5.0f;ListText[TotalList++] ="Dans ce cas, une alerte ACTION BREAK sera visible avec la probabilité d'etre intercepté" ;
					ListDelay[TotalList]=10.5f ;ListText[TotalList++] ="Un lancement de dés determinera alors le résultat" ;
					ListDelay[TotalList]=16.8f;ListText[TotalList++] ="Cette unité procede a une ACTION BREAK sur le personnage principal" ;
				}
				break;
				case 5:
				// Requests the exit and a fade instead of starting a lesson.
				GameController.WantExit=true ;
				GameController.SpeedFade=+1.0f ;
				Etat=1000 ;
				break;	
			}
			};	
		};
		// Moves to the next row.
		y0+=64;
	}
	}
	
        // Runs for a single frame: rebuilds the help bar, then returns so playback begins on the
        // next Update.
        if (Etat==1) {
		HelpBarScript.Reset();
		HelpBarScript.SetHelpTitle(AllTextScript.TXT.TUTORIAL);
		HelpBarScript.AddHelp(HelpBarScript.Control.TOUCH_FINGER,AllTextScript.TXT.CONTINUE,false);
		Etat=2;
		return;
	}

        if (Etat==2) {
	CurrentTime+=dt;

	// Update HELP System with sprite command
	HelpBarScript.Draw(TheSpriteOverlay,dt);

	// Escape only changes the state. The rest of this frame's playback still draws, and the
	// cleanup block below then runs in the same Update.
	if (Input.GetKey(KeyCode.Escape)) {Etat=3 ;};
	// Each JOY_A press advances CurrentList by one; once it reaches TotalList the else branch
	// sends the scene to cleanup.
	if (TotalList>0 && CurrentList<TotalList) {

        // Caption centred at x=640, y=600, squeezed to 90% width.
        TheSpriteOverlay.Insert2DFont32(0,new Vector3(640.0f,600,0),new Vector3(0.9f,1.0f,1.0f),new Color32(255,255,255,255),ListText[CurrentList], FontStyle.Bold, true ); 

	Color32[] Color4BoxInfo = new Color32[4] ;
	Color4BoxInfo[0]=new Color32(255,0,0,0);
	Color4BoxInfo[1]=new Color32(255,0,0,200);
	Color4BoxInfo[2]=new Color32(255,0,0,0);
	Color4BoxInfo[3]=new Color32(255,0,0,200);
	// Same mirrored gradient pair as the menu highlight but wider: 90 to 640 and 640 to 1190.
	TheSpriteOverlay.Insert2DBox32(new Vector3(90.0f,584.0f,0.0f),550,52,Color4BoxInfo );

	Color4BoxInfo[0]=new Color32(255,0,0,200);
	Color4BoxInfo[1]=new Color32(255,0,0,0);
	Color4BoxInfo[2]=new Color32(255,0,0,200);
	Color4BoxInfo[3]=new Color32(255,0,0,0);
	TheSpriteOverlay.Insert2DBox32(new Vector3(640.0f,584.0f,0.0f),550,52,Color4BoxInfo );
			
	// CHARGEMENT DE L'IMAGE APPROPRIEE SI BESOIN, REINITIALISATION DES COULEURS
	if (CurrentList!=TextSound) {
		GameController.PlayExtra2D(GameController.GCO.Sound_Change,0.5f,2.0f,0.0f);
		TextSound=CurrentList;
		LoadTutoImage(TutoNumber,1+CurrentList);
		TutoColor=new Color(1.0f,1.0f,1.0f,0.0f);
		};

	// DESSIN DE L'IMAGE EN FADE PROGRESSIF
	float px=870.4f, py=510.0f;
	// Selects parameter set 0 before queueing the image quad.
	sc.SetRenderingParametersIndex(0);
	sc.InsertSCRRgb(new Vector3(640-px*0.5f,290-py*0.5f,1.0f),px/1280.0f,py/720.0f,0,TutoColor);
	// Alpha moves a fraction dt*4 of the remaining distance toward 1 each frame. At 60 fps that is
	// about 0.067 per step, reaching about 0.64 after 15 frames. Lerp clamps its factor, so frames
	// longer than 0.25 s make the image fully opaque at once.
	TutoColor.a=Mathf.Lerp(TutoColor.a,1.0f,dt*4);

		// PASSAGE A L'IMAGE SUIVANTE SUR CLIC
		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_A)!=0) { CurrentList++; TheJoyScript.JoyRebond|=TheJoyScript.JOY_A ;} ;
            } else {
                // --- TERMINE, ON SORT ---
		Etat=3;
                }
              }

	// Removes the lesson image and help entries and returns to the menu in the same frame that
	// state 3 was set.
	if (Etat==3) {
		if (sc!=null) {GameObject.DestroyImmediate(sc);sc=null;}
		HelpBarScript.Reset();
		Etat=0;
		}

	}
	//---------------------------------------------------------------------------------
	// LIBERE LE TUTORIAL DE LA MEMOIRE 
	//---------------------------------------------------------------------------------
	public static void	Free() {
		// Destroys any image renderer still attached to the 2D camera.
		if (sc!=null) { GameObject.DestroyImmediate(sc);sc=null;}
		GameController.EscapeIsQuit=true;	// MET EN PLACE LA SORTIE AVEC ECHAP
		// Starts Unity's asynchronous unload of unreferenced assets, which can include the
		// tutorial textures once sc is gone, and stores the operation in GameController.FreeAsync.
		GameController.FreeAsync=Resources.UnloadUnusedAssets();
		}
	} 
	//-------------------------------------------------------------
	// FIN DEFINITION DE LA CLASSE TutorialScript
	//-------------------------------------------------------------
