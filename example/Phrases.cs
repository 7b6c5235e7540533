// The Main scene's localisation data: every phrase the scripts and the scene's localized texts name, in the seven languages the settings offer.
using System.Collections.Generic;
using Lean.Localization;

namespace Example
{
    /// <summary>
    /// The phrases live in one jagged array whose rows hold a phrase name followed by seven texts
    /// in Languages order. English looks one phrase up, Names lists the names in table order, and
    /// Fill copies every cell into a LeanLocalization manager and then adds four asset phrases for
    /// each language.
    /// </summary>
    public static class Phrases
    {
        /// <summary>The language names GameUI.ChoooseLanguage passes, in the column order of the table.</summary>
        public static readonly string[] Languages = { "English", "Chinese", "Chinese(T)", "Spanish", "Japanese", "Russian", "French" };

        /// <summary>Phrase name, then its text in English, Chinese, Chinese(T), Spanish, Japanese, Russian, French.</summary>
        static readonly string[][] Table =
        {
            // named by the scripts (GameUI rating dialog and share text, AdvertMode results)
            new[] { "RateTitle", "Rate the game", "给游戏评分", "給遊戲評分", "Valora el juego", "ゲームを評価", "Оцените игру", "Notez le jeu" },
            new[] { "Rate", "Rate now", "现在评分", "現在評分", "Valorar ahora", "今すぐ評価", "Оценить", "Noter" },
            new[] { "RateCancel", "No, thanks", "不了，谢谢", "不了，謝謝", "No, gracias", "いいえ、結構です", "Нет, спасибо", "Non merci" },
            new[] { "RateRemind", "Remind me later", "稍后提醒我", "稍後提醒我", "Recordar más tarde", "後で通知する", "Напомнить позже", "Me le rappeler plus tard" },
            new[] { "RateText", "If you enjoy the game, please rate it.", "如果你喜欢这个游戏，请给它评分。", "如果你喜歡這個遊戲，請給它評分。", "Si te gusta el juego, valóralo.", "気に入ったら評価してください。", "Если вам нравится игра, оцените её.", "Si le jeu vous plaît, notez-le." },
            new[] { "ShareText", "I am playing this number puzzle! ", "我在玩这个数字谜题！", "我在玩這個數字謎題！", "¡Estoy jugando este rompecabezas de números! ", "この数字パズルを遊んでいます！", "Я играю в эту числовую головоломку! ", "Je joue à ce casse-tête de chiffres ! " },
            new[] { "挑战成功", "Challenge complete! Ads removed.", "挑战成功！广告已移除。", "挑戰成功！廣告已移除。", "¡Reto superado! Anuncios eliminados.", "チャレンジ成功！広告を削除しました。", "Испытание пройдено! Реклама убрана.", "Défi réussi ! Publicités retirées." },
            new[] { "挑战失败", "Challenge failed", "挑战失败", "挑戰失敗", "Reto fallido", "チャレンジ失敗", "Испытание провалено", "Défi échoué" },

            // the scene's localized texts
            new[] { "Tap", "Tap to start", "点击开始", "點擊開始", "Toca para empezar", "タップしてスタート", "Нажмите, чтобы начать", "Touchez pour commencer" },
            new[] { "Endless", "Endless", "无尽模式", "無盡模式", "Infinito", "エンドレス", "Бесконечный", "Sans fin" },
            new[] { "Timed", "Time", "计时模式", "計時模式", "Contrarreloj", "タイムアタック", "На время", "Chrono" },
            new[] { "Challenge", "Challenge", "挑战", "挑戰", "Reto", "チャレンジ", "Испытание", "Défi" },
            new[] { "Skins", "Skins", "皮肤", "造型", "Aspectos", "スキン", "Оформление", "Thèmes" },
            new[] { "NewbieTip", "Swap two numbers so that each row adds up to its total.", "交换两个数字，让每一行的和等于它的总数。", "交換兩個數字，讓每一行的和等於它的總數。", "Intercambia dos números para que cada fila sume su total.", "2つの数字を入れ替えて、各列の合計をそろえよう。", "Меняйте числа местами, чтобы каждая строка давала свою сумму.", "Échangez deux chiffres pour que chaque ligne atteigne son total." },
            new[] { "Level", "Level", "关卡", "關卡", "Nivel", "レベル", "Уровень", "Niveau" },
            new[] { "Settings", "Settings", "设置", "設定", "Ajustes", "設定", "Настройки", "Réglages" },
            new[] { "Language", "Language", "语言", "語言", "Idioma", "言語", "Язык", "Langue" },
            new[] { "About", "About", "关于", "關於", "Acerca de", "このゲームについて", "Об игре", "À propos" },
            new[] { "Sound", "Sound", "声音", "聲音", "Sonido", "サウンド", "Звук", "Son" },
            new[] { "RateUs", "Rate us", "给我们评分", "給我們評分", "Valóranos", "評価する", "Оцените нас", "Notez-nous" },
            new[] { "RemoveAds", "Remove ads", "移除广告", "移除廣告", "Quitar anuncios", "広告を削除", "Убрать рекламу", "Retirer les pubs" },
            new[] { "RemoveAdsText", "Play without ads.", "去除游戏中的广告。", "去除遊戲中的廣告。", "Juega sin anuncios.", "広告なしで遊べます。", "Играйте без рекламы.", "Jouez sans publicité." },
            new[] { "Restore", "Restore purchases", "恢复购买", "恢復購買", "Restaurar compras", "購入を復元", "Восстановить покупки", "Restaurer les achats" },
            new[] { "Restart", "Restart from level 1", "从第1关重新开始", "從第1關重新開始", "Reiniciar desde el nivel 1", "レベル1からやり直す", "Начать с 1 уровня", "Recommencer au niveau 1" },
            new[] { "RestartAsk", "Start again from level 1?", "要从第1关重新开始吗？", "要從第1關重新開始嗎？", "¿Empezar de nuevo desde el nivel 1?", "レベル1からやり直しますか？", "Начать заново с 1 уровня?", "Recommencer depuis le niveau 1 ?" },
            new[] { "Done", "Done", "确定", "確定", "Aceptar", "OK", "Готово", "OK" },
            new[] { "Cancel", "Cancel", "取消", "取消", "Cancelar", "キャンセル", "Отмена", "Annuler" },
            new[] { "Back", "Back", "返回", "返回", "Volver", "戻る", "Назад", "Retour" },
            new[] { "NoConnection", "No internet connection", "没有网络连接", "沒有網路連線", "Sin conexión a internet", "インターネットに接続されていません", "Нет подключения к интернету", "Pas de connexion internet" },
            new[] { "ShopTitle", "Get hints", "获取提示", "獲取提示", "Consigue pistas", "ヒントを入手", "Получить подсказки", "Obtenir des indices" },
            new[] { "WatchAd", "Watch an ad: +3 hints", "看广告：+3 提示", "看廣告：+3 提示", "Ver un anuncio: +3 pistas", "広告を見る：ヒント+3", "Реклама: +3 подсказки", "Voir une pub : +3 indices" },
            new[] { "Watch", "Watch an ad", "看广告", "看廣告", "Ver un anuncio", "広告を見る", "Смотреть рекламу", "Voir une pub" },
            new[] { "BuyHints", "Hints pack", "提示包", "提示包", "Pack de pistas", "ヒントパック", "Набор подсказок", "Pack d'indices" },
            new[] { "HintTitle", "Hints", "提示", "提示", "Pistas", "ヒント", "Подсказки", "Indices" },
            new[] { "HintText", "A hint puts one number in its place.", "一个提示会把一个数字放回原位。", "一個提示會把一個數字放回原位。", "Una pista coloca un número en su sitio.", "ヒントは数字を1つ正しい位置に置きます。", "Подсказка ставит одно число на место.", "Un indice remet un chiffre à sa place." },
            new[] { "ShareTitle", "Share", "分享", "分享", "Compartir", "シェア", "Поделиться", "Partager" },
            new[] { "SkinTitle", "Choose a skin", "选择皮肤", "選擇造型", "Elige un aspecto", "スキンを選ぶ", "Выберите оформление", "Choisissez un thème" },
            new[] { "PromotionText", "Watch an ad for 5 free hints!", "看广告免费获得5个提示！", "看廣告免費獲得5個提示！", "¡Mira un anuncio y gana 5 pistas!", "広告を見てヒントを5個もらおう！", "Посмотрите рекламу и получите 5 подсказок!", "Regardez une pub pour 5 indices gratuits !" },
            new[] { "GetHints", "Get", "领取", "領取", "Obtener", "もらう", "Получить", "Obtenir" },
            new[] { "ContinueText", "Time is up! Watch an ad to continue?", "时间到！看广告继续吗？", "時間到！看廣告繼續嗎？", "¡Se acabó el tiempo! ¿Ver un anuncio para seguir?", "時間切れ！広告を見て続けますか？", "Время вышло! Посмотреть рекламу и продолжить?", "Temps écoulé ! Voir une pub pour continuer ?" },
            new[] { "ScoreTitle", "Levels cleared", "通过的关卡", "通過的關卡", "Niveles superados", "クリアしたレベル", "Пройдено уровней", "Niveaux réussis" },
            new[] { "Retry", "Retry", "重试", "重試", "Reintentar", "リトライ", "Ещё раз", "Réessayer" },
            new[] { "Menu", "Menu", "菜单", "選單", "Menú", "メニュー", "Меню", "Menu" },
            new[] { "ChallengeIntro", "Clear five boards before the clock runs out to remove the ads.", "在时间用完前完成五个棋盘，即可移除广告。", "在時間用完前完成五個棋盤，即可移除廣告。", "Resuelve cinco tableros antes de que se acabe el tiempo para quitar los anuncios.", "時間内に5つの盤面をクリアすると広告が消えます。", "Пройдите пять полей, пока не кончилось время, и реклама исчезнет.", "Terminez cinq grilles avant la fin du temps pour retirer les pubs." },
            new[] { "Start", "Start", "开始", "開始", "Empezar", "スタート", "Старт", "Commencer" },
            new[] { "ExitToast", "Press back again to quit", "再按一次返回键退出", "再按一次返回鍵退出", "Pulsa atrás otra vez para salir", "もう一度押すと終了します", "Нажмите «Назад» ещё раз для выхода", "Appuyez encore sur retour pour quitter" },
            new[] { "Volume", "Volume {0:0}%", "音量 {0:0}%", "音量 {0:0}%", "Volumen {0:0}%", "音量 {0:0}%", "Громкость {0:0}%", "Volume {0:0} %" },
        };

        /// <summary>The English text of a phrase (the fallback text of the scene's localized texts).</summary>
        public static string English(string phrase)
        {
            // A linear scan in table order. The first row whose name matches wins, so if a name
            // were duplicated, English would return the earlier row's text.
            foreach (string[] row in Table)
            {
                if (row[0] == phrase)
                {
                    // Column 1 is English, the first entry of Languages.
                    return row[1];
                }
            }
            // A name not in the table comes back unchanged. English("挑战失败") returns "Challenge
            // failed", but English("Voice") returns "Voice", because the asset phrases are added
            // only by Fill and are not table rows. A null name matches no row and returns null.
            return phrase;
        }

        /// <summary>
        /// A lazy iterator that yields the names in table order each time it is enumerated; Flag,
        /// TapWord, Voice and Font are not among them.
        /// </summary>
        public static IEnumerable<string> Names()
        {
            foreach (string[] row in Table)
            {
                yield return row[0];
            }
        }

        /// <summary>
        /// Fills a manager with every phrase of the table, plus the non-text phrases of the
        /// localized image, sprite, clip and font components: one placeholder asset per language,
        /// named after it (e.g. flag_English).
        /// </summary>
        public static void Fill(LeanLocalization loc)
        {
            // Each row gives one AddPhrase call per language, seven per row. Column i + 1 belongs
            // to Languages[i]; for example, i = 3 is Spanish and reads row[4].
            foreach (string[] row in Table)
            {
                // Every row must hold eight entries. A shorter row makes row[i + 1] throw
                // IndexOutOfRangeException, and a longer row has its extra entries ignored.
                for (int i = 0; i < Languages.Length; i++)
                {
                    // The manager receives the phrase name, a language name spelled as in
                    // Languages, and the cell's text. The spellings in Languages are therefore the
                    // language names every phrase is stored under, and they must match what
                    // GameUI.ChoooseLanguage passes.
                    loc.AddPhrase(row[0], Languages[i], row[i + 1]);
                }
            }
            // The asset phrases use the language name itself as their text, and each asset is
            // looked up by a fixed prefix plus the language; for example, "Voice" for Japanese
            // takes the clip voice_Japanese.
            foreach (string lan in Languages)
            {
                // In MainScene, "Flag" is named by the language page's flag image, "TapWord" by
                // the world TapWord sprite, "Voice" by the voice sound and "Font" by the language
                // page's title.
                loc.AddPhrase("Flag", lan, lan, Art.Sprite("flag_" + lan));
                loc.AddPhrase("TapWord", lan, lan, Art.Sprite("tapword_" + lan));
                loc.AddPhrase("Voice", lan, lan, Art.Clip("voice_" + lan));
                loc.AddPhrase("Font", lan, lan, Art.Font("font_" + lan));
            }
        }
    }
}
