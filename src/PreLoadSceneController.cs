using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/*динамичная загрузка уровня*/
public class PreLoadSceneController : MonoBehaviour
{

    /*переменная, в которой мы храним уровень игры*/
    /*переменная, в которой мы храним этап игры*/
    public AsyncOperation gameScene;
    public static int idLevel = 0, idStage = 0;
    public Text text;
    public FadeController fade;

    /*на старте изменяем символы*/
    /*делаем паузу*/
    /*получаем сцену выбранного уровня*/
    /*запрещаем переход на другую сцену*/
    IEnumerator Start()
    {
        /*изменяем строку*/
        text.text = string.Format("{0:N0}%", 0);
        yield return new WaitForSeconds(0.3f);
        /*начинаем загружать нужный уровень*/
        gameScene = SceneManager.LoadSceneAsync(idLevel + "_level");
        /*запрещаем автоматический переход на 
         * новый уровень при выполнении загрузки*/
        gameScene.allowSceneActivation = false;

        /*пока уровень пока не загрузился -> продолжаем заполнять символы*/
        while (gameScene.progress < 0.9f)
        {
            text.text = string.Format("{0:N0}%", gameScene.progress * 100f);
            yield return new WaitForEndOfFrame();
        }


        text.text = string.Format("{0:N0}%", 99);
        gameScene.allowSceneActivation = true;

    }
}
