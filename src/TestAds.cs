using System;
using FyberPlugin;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Test Ads
/// </summary>
/// 
public class TestAds : MonoBehaviour {

    /// <summary>
    /// Затычка для отображения загрузки.
    /// </summary>

    [SerializeField]
    GameObject loadingPanel;

    /// <summary>
    /// Поле для вывода отладочных сообщений.
    /// </summary>

    [SerializeField]
    Text charText;

    /// <summary>
    /// Идентификатор документа гугл-таблицы с балансом.
    /// </summary>

    [SerializeField]
    string bookId;

    /// <summary>
    /// Пример из Гугл-таблицы.
    /// </summary>

    [Serializable]
    public class CharInfo {
        public string name;
        public int age;
        public float health;
    }

    void Start() {

        // OnEnable runs before Start, so anything appended to the text before this point is
        // replaced.
        charText.text = "Загрузка данных..\n";
    }

    /// <summary>
    /// Подписывается на загрузку баннерных данных и показывает затычку.
    /// </summary>

    void OnEnable() {

        // The panel stays up until OnAdsLoad runs, whether loading succeeded or failed.
        loadingPanel.SetActive(true);
        GBNHZinit.AddOnLoadListener(OnAdsLoad);
        LANRIDORCloud.AddOnLoadListener(OnLoad);
    }

    /// <summary>
    /// Отписывается от загрузки баннерных данных.
    /// </summary>

    void OnDisable() {

        // Unsubscribing here keeps the listener from calling into a disabled object.
        GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
        LANRIDORCloud.RemoveOnLoadListener(OnLoad);
    }

    /// <summary>
    /// Событие загрузки баннерных данных.
    /// </summary>

    void OnAdsLoad(bool ok) {

        // Удаляем заглушку
        charText.text += (ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n");
        // The panel is hidden even when ok is false.
        adsLoaded = true;
        loadingPanel.SetActive(false);
    }

    /// <summary>
    /// Событие загрузки баланса с облачным или локальным чтением.
    /// </summary>

    void OnLoad(string id, bool succsess) {

        // Callbacks for other sheet ids are ignored.
        if (id == bookId) {

            CharInfo[] charInfo = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");
            // A null result means there was nothing to read. The message still depends on whether
            // the cloud answered.
            if (charInfo != null) {
                charText.text += (succsess ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n");

                for (int i = 0; i < charInfo.Length; i++) {
                    charText.text += i.ToString() + " - " + charInfo[i].name + " (" + charInfo[i].age + ") <color=red>" + charInfo[i].health + "</color>\n";
                }
            }
            else {
                charText.text += (succsess ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n");
            }

            balanceLoaded = true;
            // The panel closes only once the ad data has also arrived.
            if (adsLoaded) loadingPanel.SetActive(false);
        }
    }

    // Флаг загрузки баннерных данных
    bool adsLoaded;

    // Флаг загрузки внешней таблицы баланса
    bool balanceLoaded;

    /// <summary>
    /// Перезапускает сценку.
    /// </summary>

    public void Restart() {

        loadingPanel.SetActive(true);
        // Loads build index 0, whatever scene is current.
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Дает приз.
    /// </summary>

    public void Reward() {

        // Replaces the whole debug log rather than appending to it.
        charText.text = "Reward\n";
    }
}
