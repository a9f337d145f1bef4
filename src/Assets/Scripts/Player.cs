using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    // Startzeit des Spiels
    private float gameStart = 0;

    // beste Zeit
    private float bestTime = 0;

    // Gesammelte Punktzahl
    private int amountOfPoints = 0;
    // Leben
    private int amountOfLives = 3;

    // Spiel hat gestartet
    private bool gameStarted = false;
    // Faktor für Richtungsbefehlsempfang
    private float inputFactor = 10.0f;
    // Punkteanzeige
    public Text pointAmountDisplay;
    // Lebensanzeige
    public Text lifeAmountDisplay;
    // Anzeige verloren
    public Text lostDisplay;
    // Anzeige gewonnen
    public Text wonDisplay;
    // Anzeige Zeit
    public Text timeDisplay;
    // Anzeige beste Zeit
    public Text bestTimeDisplay;
    // Anleitung
    public Text manual;
    // Ton für das Aufprallen des Spielers auf eine Plattform
    public AudioSource dull;
    // Ton für das Einsammeln eines Punktes
    public AudioSource collect;
    // Ton für Schaden durch eine Gefahr
    public AudioSource damage;
    // Ton für das Verlieren des Spiels
    public AudioSource gameOver;
    // Ton für das Gewinnen des Spiels
    public AudioSource won;
    // Punktgegenstand
    public GameObject win;

    private void Start()
    {
        if (PlayerPrefs.HasKey("bestTime"))
        {
            bestTime = PlayerPrefs.GetFloat("bestTime");
        }
        bestTimeDisplay.text = string.Format("Bestzeit: {0,2:0.0} sec", bestTime);
    }

    private void Update()
    {
        // Richtungsbefehl abfragen
        var horz = Input.GetAxis("Horizontal");
        // A negative vertical axis skips everything below, so holding down blocks movement,
        // starting the game and the timer text that frame.
        var vert = Input.GetAxis("Vertical");

        // Bewegung nach unten (Taste DOWN) ist nicht zulässig
        if (vert < 0) return;

        // Neue Position
        // Spieler bewegen (Position in x-Richtung ändert sich)
        float x = transform.position.x + horz * inputFactor * Time.deltaTime;
        // x-Position höher als 8,8 nicht möglich
        if (x > 8.8f)
            x = 8.8f;
        // x-Position kleiner als -8,8 nicht möglich
        if (x < -8.8f)
            x = -8.8f;
        // in y-Richtung ändert sich die Position
        var y = transform.position.y + vert * inputFactor * Time.deltaTime;
        // y-Position höher als 4,4 nicht möglich
        if (y > 4.4f)
            y = 4.4f;
        // Position aktualisieren
        transform.position = new Vector3(x, y, 0);

        // wenn das Spiel noch nicht gestartet worden ist
        if (!gameStarted)
        {
            // wenn horz oder vert den Wert ungleich 0 haben, dann beginnt es jetzt
            if (horz != 0f || vert != 0f)
            {
                gameStarted = true;
                // Elapsed and best times are measured from the first frame with any axis input,
                // not from scene load.
                gameStart = Time.time;
                manual.text = "";
            }
        }

        // wenn das Spiel gestartet worden ist
        if (gameStarted)
        {
            timeDisplay.text = string.Format("Zeit:{0,2: 0.0} sec", Time.time - this.gameStart);
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Wenn der Player den Punkt einsammelt, dann ist die Punktzahl jetzt 1 höher
        if (coll.gameObject.tag == "Win")
        {
            // Pre-increment, so the display shows the count including this point.
            pointAmountDisplay.text = "" + ++amountOfPoints;
            // Wenn der Spieler 6 Punkte Einsammelt
            if (amountOfPoints == 6)
            {
                // Ton spielen
                won.Play();
                // Player und Die Punkte werden deaktiviert
                gameObject.SetActive(false);
                win.SetActive(false);
                // Text: Gewonnen
                wonDisplay.text = "Gewonnen!";
                // Das Spiel ist nun beendet
                gameStarted = false;
                // A stored 0 means no best time yet. Only PlayerPrefs is written here; the
                // bestTime field and its display update on the next new game.
                if (bestTime == 0f || (Time.time - this.gameStart) < this.bestTime)
                {
                    PlayerPrefs.SetFloat("bestTime", Time.time - this.gameStart);
                    PlayerPrefs.Save();
                }

            }
            // Ton spielen
            collect.Play();
            // Punkt wird in zufälliger Position generiert
            float x = Random.Range(-8f, 8f);
            // The next point appears 1.4 units above the player, at a random x from -8 to 8; this
            // also runs after the sixth point.
            var y = transform.position.y + 1.4f;
            win.transform.position = new Vector3(x, y, 0);
        }

        if (coll.gameObject.tag == "Enemy")
        {
            // Leben sinkt um 1
            lifeAmountDisplay.text = "" + --amountOfLives;
            // Spieler wird desktiviert
            gameObject.SetActive(false);
            // Wenn das Leben über 0 bleibt
            if (amountOfLives > 0)
            {
                // Ton wird ausgelöst
                damage.Play();
                // Spieler wird nach 1,5 sekunden refresht
                Invoke("Reset", 1.5f);
            }
            // Spieler verliert
            else
            {
                // das Punktobjekt verschwindet
                gameOver.Play();
                // Clearing gameStarted is what lets onNewGameButtonClick run again.
                win.SetActive(false);
                // der Text Verloren wird angezeigt
                lostDisplay.text = "Verloren!";
                // Das Spiel ist nun beendet
                gameStarted = false;
            }
        }
        if (coll.gameObject.tag == "Platform")
        {
            dull.Play();
        }
    }

    // Spieler refreshen
    private void Reset()
    {
        // Respawn at the bottom centre; reactivating lets collisions and Update resume.
        transform.position = new Vector3(0f, -4.4f, 0f);
        gameObject.SetActive(true);
    }
    public void onNewGameButtonClick()
    {
        // New game is ignored mid-round; it works before the first input or after a win or loss.
        if (gameStarted) return;
        // Reset both repositions and reactivates the player, which a win or loss left inactive.
        Invoke("Reset", 0f);
        win.transform.position = new Vector3(4f, -2.7f, 0f);
        win.SetActive(true);
        amountOfLives = 3;
        amountOfPoints = 0;
        pointAmountDisplay.text = "" + amountOfPoints;
        lifeAmountDisplay.text = "" + amountOfLives;
        timeDisplay.text = "Zeit: 0,0 sec";
        wonDisplay.text = "";
        lostDisplay.text = "";
        manual.text = "Lenke den schwarzen Spieler mit den Pfeiltasten.\nSammle grüne Punkte und vermeide rote Gefahren.\nBeim Betätigen einer beliebigen Taste startet das Spiel.";
        if (PlayerPrefs.HasKey("bestTime"))
        {
            // Reloaded because a winning run saves only to PlayerPrefs.
            bestTime = PlayerPrefs.GetFloat("bestTime");
        }
        bestTimeDisplay.text = string.Format("Bestzeit: {0,2:0.0} sec", bestTime);
    }
    public void onCancelButtonClick()
    {
        // Beendet das Spiel/App
        Application.Quit();
    }
    public void onDeleteBestTimeButtonClick()
    {
        // Zero is the no-best-time marker checked on a win, so the next finished run always
        // becomes the best.
        bestTime = 0f;
        PlayerPrefs.SetFloat("bestTime", 0f);
        PlayerPrefs.Save();
        bestTimeDisplay.text = "Bestzeit: 0,0 sec";
    }
}
