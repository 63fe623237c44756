/*
 * Supplies localized text for the resource check, download, maintenance, version and client repair
 * prompts through static methods, each of which reads LanguageSetting.CurrentLanguage on every
 * call and returns one fixed string for that language. Instances separately wrap a
 * Common.MainImageAssetItem built from a subfolder, a name, a png flag and a localize flag. Load
 * copies the item's finished texture into TexObject and then runs the caller's callback. Release
 * frees the item and drops the reference, while Destroy frees it but keeps the reference. FullPath
 * forwards the item's path until Release has run.
 */
using System;
using Object = UnityEngine.Object;

namespace Modules.UI
{
    // 热更新层界面界面中使用的图片资源加载器
    public class LocalizeScript
    {
        /// <summary>
        /// Created once in the constructor and set to null by Release; Destroy and FullPath check
        /// it for null first, but Load uses it directly, so Load must not follow Release.
        /// </summary>
        public Common.MainImageAssetItem mainImageAssetItem;

        /// <summary>
        /// Filled only when the item's load completes, copied from the item's own TexObject;
        /// neither Release nor Destroy clears it, so it keeps its last value.
        /// </summary>
        public UnityEngine.Texture2D TexObject;

        /// <summary>
        /// Each text method below starts from the Simplified Chinese string and overwrites it for
        /// each listed language, so a Language value without a case keeps the Chinese text. Here
        /// every variant ends at a size label with nothing after it, so any size figure has to be
        /// concatenated after the returned string.
        /// </summary>
        public static string CheckNewRes()
        {
            string str = "发现新版本，立即更新\n资源大小：";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "发现新版本，立即更新\n资源大小：";
                    break;
                case Language.en:
                    str = "Updating the stage, get ready to shine…\n Resource size: ";
                    break;
                case Language.th:
                    str = "พบเวอร์ชั่นใหม่ อัพเดททันที\nขนาด : ";
                    break;
                case Language.vi:
                    str = "Có phiên bản mới, update\n tài nguyên:";
                    break;
                case Language.id:
                    str = "Upgrade cahaya panggung, siap menyinari penonton\nResources: ";
                    break;
                case Language.tw:
                    str = "發現新版本，立即更新\n資源大小：";
                    break;
                case Language.ko:
                    str = "새 버전이 발견되면 즉시 업데이트， \n 리소스 크기:";
                    break;
                case Language.ru:
                    str = "Обновление сцены, приготовьтесь блистать...\n Размер ресурса: ";
                    break;
                case Language.es:
                    str = "Actualizando el escenario. prepárate para brillar ...\nTamaño del recurso:";
                    break;
                case Language.pt:
                    str = "Nova versão encontrada. atualize imediatamente\nData necessária:";
                    break;
                case Language.de:
                    str = "Suche eine neue Version, aktualisiere sie sofort\nRessourcengröße:";
                    break;
                case Language.tr:
                    str = "Sahne güncelleniyor, parlamaya hazır olun… \nKaynak boyutu: ";
                    break;
            }

            return str;
        }

        /// <summary>
        /// Short dialog title; the Traditional Chinese case holds the same characters as the
        /// Simplified default, so both return identical text.
        /// </summary>
        public static string Notice()
        {
            string str = "提示";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "提示";
                    break;
                case Language.en:
                    str = "Notice";
                    break;
                case Language.th:
                    str = "Tip";
                    break;
                case Language.vi:
                    str = "Nhắc nhở";
                    break;
                case Language.id:
                    str = "Memberi saran";
                    break;
                case Language.tw:
                    str = "提示";
                    break;
                case Language.ko:
                    str = "공지사항";
                    break;
                case Language.ru:
                    str = "Уведомление";
                    break;
                case Language.es:
                    str = "Aviso";
                    break;
                case Language.pt:
                    str = "Anúncio";
                    break;
                case Language.de:
                    str = "Hinweis";
                    break;
                case Language.tr:
                    str = "Uyarı";
                    break;
            }

            return str;
        }

        /// <summary>
        /// Maintenance message; because the language is looked up on every call rather than stored,
        /// a language switch made while running shows up the next time this is called.
        /// </summary>
        public static string ServerStop()
        {
            string str = "停服维护中稍后再试!";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "停服维护中稍后再试!";
                    break;
                case Language.en:
                    str = "Under maintenance. Please try again later.";
                    break;
                case Language.th:
                    str = "กำลังปิดปรับปรุง โปรดลองใหม่ภายหลัง!";
                    break;
                case Language.vi:
                    str = "Đang bảo trì, thử lại sau!";
                    break;
                case Language.id:
                    str = "Server sedang dalam maintenance!";
                    break;
                case Language.tw:
                    str = "停服維護中稍後再試!";
                    break;
                case Language.ko:
                    str = "버전을 중지하고 점검 중 잠시 후에 다시 시도하십시오.";
                    break;
                case Language.ru:
                    str = "На техобслуживании. Пожалуйста, повторите попытку позже";
                    break;
                case Language.es:
                    str = "Bajo mantenimiento. Por favor intente nuevamente más tarde.";
                    break;
                case Language.pt:
                    str = "Tentaremos novamente mais tarde durante a parada de manutenção!";
                    break;
                case Language.de:
                    str = "Versuche es später noch einmal, während der Dienst wegen Wartungsarbeiten nicht verfügbar ist!";
                    break;
                case Language.tr:
                    str = "Sunucu bakım için kapalı ve daha sonra tekrar deneyin!";
                    break;
            }

            return str;
        }

        /// <summary>
        /// Completion text for the resource check; it lists the same twelve languages as the other
        /// methods, so only a Language value outside that set reaches the Chinese default.
        /// </summary>
        public static string CheckFinish()
        {
            string str = "检查完成！";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "检查完成！";
                    break;
                case Language.en:
                    str = "Checking completed";
                    break;
                case Language.th:
                    str = "เรียบร้อย!";
                    break;
                case Language.vi:
                    str = "Kiểm tra xong!";
                    break;
                case Language.id:
                    str = "Pemeriksaan selesai";
                    break;
                case Language.tw:
                    str = "檢查完成！";
                    break;
                case Language.ko:
                    str = "검사 완료!";
                    break;
                case Language.ru:
                    str = "Проверка завершена";
                    break;
                case Language.es:
                    str = "Comprobación completada";
                    break;
                case Language.pt:
                    str = "Inspeção completa!";
                    break;
                case Language.de:
                    str = "Überprüfung abgeschlossen!";
                    break;
                case Language.tr:
                    str = "Kontrol tamamlandı";
                    break;
            }

            return str;
        }

        /// <summary>
        /// This is the only text method with a default branch, and its fallbacks differ by case:
        /// Chinese, English, Thai, Traditional Chinese and Turkish get their own text, while the
        /// rest split between the two branches below.
        /// </summary>
        public static string CheckFail()
        {
            string str = "检查资源失败！";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "检查资源失败！";
                    break;
                case Language.en:
                    str = "Failed to check resources";
                    break;
                case Language.th:
                    str = "ตรวจสอบทรัพยากรล้มเหลว";
                    break;
                case Language.tw:
                    str = "檢查資源失敗！";
                    break;
                case Language.tr:
                    str = "Kaynaklar kontrol edilemedi";
                    break;
                // These seven languages share one empty case group, so they reach break with str
                // still holding the Chinese default; for example, Korean returns the Simplified
                // Chinese failure text here.
                case Language.vi:
                case Language.id:
                case Language.ko:
                case Language.ru:
                case Language.es:
                case Language.pt:
                case Language.de:
                    break;
                // Only Language values not named in any case reach this branch, and they get
                // English instead of the Chinese default that the other methods fall back to.
                default:
                    str = "Failed to check resources";
                    break;
            }

            return str;
        }

        /// <summary>
        /// Download progress text; Chinese, Thai, Vietnamese, Traditional Chinese, Korean,
        /// Portuguese and German end with a colon, while the English, Russian, Spanish, Indonesian
        /// and Turkish entries are complete phrases, so anything appended after the returned text
        /// reads differently per language.
        /// </summary>
        public static string Downloading()
        {
            string str = "正在下载：";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "正在下载：";
                    break;
                case Language.en:
                    str = "Drilling and hammering…building the stage…";
                    break;
                case Language.th:
                    str = "กำลังโหลด : ";
                    break;
                case Language.vi:
                    str = "Đang tải:";
                    break;
                case Language.id:
                    str = "Sedang download resource game...";
                    break;
                case Language.tw:
                    str = "正在下載：";
                    break;
                case Language.ko:
                    str = "다운로드 중:";
                    break;
                case Language.ru:
                    str = "Сверление и стук молотка... сцена строится...";
                    break;
                case Language.es:
                    str = "Perforando y martillando ... construyendo el escenario ...";
                    break;
                case Language.pt:
                    str = "Baixando:";
                    break;
                case Language.de:
                    str = "Wird heruntergeladen:";
                    break;
                case Language.tr:
                    str = "Kaynakları indirme …";
                    break;
            }

            return str;
        }

        /// <summary>
        /// Out-of-date version prompt; none of the strings contains a format placeholder, so the
        /// returned text is shown as is and nothing is formatted into it.
        /// </summary>
        public static string VersionLow()
        {
            string str = "当前版本过低，点击确定前往更新。请下载完成以后重新安装！";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "当前版本过低，点击确定前往更新。请下载完成以后重新安装！";
                    break;
                case Language.en:
                    str = "Version out of date. Tap to update.Pls delete the old version before re-install after download.";
                    break;
                case Language.th:
                    str = "เวอร์ชั่นต่ำไป กรุณาคลิกตกลงเพื่อทำการอัพเดท ติดตั้งใหม่หลังจากดาวโหลดเสร็จสิ้น!";
                    break;
                case Language.vi:
                    str = "Phiên bản hiện tại quá thấp, bấm xác nhận để cập nhật. Xin tải xong rồi cài lại game!";
                    break;
                case Language.id:
                    str = "Saat ini Versi terlalu rendah, Tekan Setuju menuju Perbarui . Silahkan instalasi ulang setelah selesai mengunduh!";
                    break;
                case Language.tw:
                    str = "當前版本過低，點擊確定前往更新。請下載完成以後重新安裝！";
                    break;
                case Language.ko:
                    str = "현재 버전이 너무 낮으면 업데이트로 가기를 클릭합니다.다운로드가 완료된 후 다시 설치하십시오!";
                    break;
                case Language.ru:
                    str = "Версия устарела. Нажмите, чтобы обновить. Пожалуйста, удалите старую версию перед тем, как переустановить после загрузки.";
                    break;
                case Language.es:
                    str = "Versión desactualizada. Toca para actualizar. Elimina la versión anterior antes de reinstalarla después de la descarga.";
                    break;
                case Language.pt:
                    str = "Versão atual está muito baixa. clique em OK para atualizar. Por favor. reinstale após o baixar!";
                    break;
                case Language.de:
                    str = "Die aktuelle Version ist zu niedrig. Klicke zum Aktualisieren auf OK. Bitte nach dem Herunterladen neu installieren!";
                    break;
                case Language.tr:
                    str = "Güncel olmayan sürüm. Güncellemek için dokunun.Lütfen indirdikten sonra yeniden yüklemeden önce eski sürümü silin.";
                    break;
            }

            return str;
        }

        /// <summary>
        /// Confirmation question for the repair action; the Indonesian case returns the same
        /// English sentence as the English case.
        /// </summary>
        public static string SureRepairClient()
        {
            string str = "确定要修复客户端吗？";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "确定要修复客户端吗？";
                    break;
                case Language.en:
                    str = "Are you sure to repair client?";
                    break;
                case Language.th:
                    str = "ต้องการซ่อม client หรือไม่?";
                    break;
                case Language.vi:
                    str = "Xác nhận sửa client không?";
                    break;
                case Language.id:
                    str = "Are you sure to repair client?";
                    break;
                case Language.tw:
                    str = "確定要修復客戶端嗎？";
                    break;
                case Language.ko:
                    str = "클라이언트를 복원하시겠습니까?";
                    break;
                case Language.ru:
                    str = "Уверены, что хотите улучшить персонажа?";
                    break;
                case Language.es:
                    str = "¿Estás seguro de reparar al cliente?";
                    break;
                case Language.pt:
                    str = "Tem certeza de que deseja reparar o app?";
                    break;
                case Language.de:
                    str = "Möchtest du den Client wirklich reparieren?";
                    break;
                case Language.tr:
                    str = "Müşteriyi tamir edeceğinizden emin misiniz?";
                    break;
            }

            return str;
        }

        /// <summary>
        /// Short label for the repair action; as in SureRepairClient, the Indonesian case shares
        /// the English wording.
        /// </summary>
        public static string RepairClient()
        {
            string str = "修复客户端";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "修复客户端";
                    break;
                case Language.en:
                    str = "Repair Client";
                    break;
                case Language.th:
                    str = "ซ่อม client";
                    break;
                case Language.vi:
                    str = "Sửa Client";
                    break;
                case Language.id:
                    str = "Repair Client";
                    break;
                case Language.tw:
                    str = "修復客戶端";
                    break;
                case Language.ko:
                    str = "클라이언트 복원";
                    break;
                case Language.ru:
                    str = "Обслуживание клиентов";
                    break;
                case Language.es:
                    str = "Reparar cliente";
                    break;
                case Language.pt:
                    str = "Reparar app";
                    break;
                case Language.de:
                    str = "Client reparieren";
                    break;
                case Language.tr:
                    str = "Onarım İstemcisi";
                    break;
            }

            return str;
        }

        /// <summary>
        /// Title text for update notices; each of the twelve listed languages sets its own string,
        /// so only an unlisted value keeps the Chinese default.
        /// </summary>
        public static string UpdateNotice()
        {
            string str = "更新公告";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "更新公告";
                    break;
                case Language.en:
                    str = "Update Notice";
                    break;
                case Language.th:
                    str = "อัพเดตประกาศ";
                    break;
                case Language.vi:
                    str = "Thông báo cập nhật";
                    break;
                case Language.id:
                    str = "Buletin Update";
                    break;
                case Language.tw:
                    str = "更新公告";
                    break;
                case Language.ko:
                    str = "업데이트 공지";
                    break;
                case Language.ru:
                    str = "уведомление об обновлении";
                    break;
                case Language.es:
                    str = "Aviso de Actualización";
                    break;
                case Language.pt:
                    str = "Atualizar anúncio";
                    break;
                case Language.de:
                    str = "Ankündigung aktualisieren";
                    break;
                case Language.tr:
                    str = "güncelleme bildirimi";
                    break;
            }

            return str;
        }

        /// <summary>
        /// Status text for the resource check; the default equals the zh case, so an unlisted
        /// Language value and Simplified Chinese produce identical output.
        /// </summary>
        public static string CheckingRes()
        {
            string str = "正在检查资源是否是最新";
            switch (LanguageSetting.CurrentLanguage)
            {
                case Language.zh:
                    str = "正在检查资源是否是最新";
                    break;
                case Language.en:
                    str = "Checking camera, light, and sound…";
                    break;
                case Language.th:
                    str = "กำลังทำการตรวจสอบอัพเดท";
                    break;
                case Language.vi:
                    str = "Đang kiểm tra tài nguyên có phải mới nhất không";
                    break;
                case Language.id:
                    str = "Sedang memeriksa Sumber Daya apakah terbaru";
                    break;
                case Language.tw:
                    str = "正在檢查資源是否是最新";
                    break;
                case Language.ko:
                    str = "장원이 최신인지 검사 중...";
                    break;
                case Language.ru:
                    str = "Проверяем камеру, свет и звук...";
                    break;
                case Language.es:
                    str = "Comprobando cámara. luz y sonido ...";
                    break;
                case Language.pt:
                    str = "Verificando se o recurso está atualizado";
                    break;
                case Language.de:
                    str = "Überprüfen, ob die Ressource aktuell ist";
                    break;
                case Language.tr:
                    str = "Kamera, ışık ve ses kontrol ediliyor…";
                    break;
            }

            return str;
        }


        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="subFolder">本地化子目录</param>
        /// <param name="name">文件名称</param>
        /// <param name="needLocalize">是否需要本地化 </param>
        public LocalizeScript(string subFolder, string name, bool ispng = true, bool needLocalize = false)
        {
            // Only creates the asset item and loads nothing until Load runs; ispng defaults to
            // true and needLocalize to false, and all four values are passed straight to the item.
            mainImageAssetItem = new Common.MainImageAssetItem(subFolder, name, ispng, needLocalize);
        }

        /// <summary>
        /// 加载图片资源
        /// </summary>
        public void Load(System.Action action)
        {
            // The callback is kept in a field rather than captured, so a second Load that starts
            // before the first finishes replaces the callback that the first completion will run;
            // a null action is allowed and simply skipped.
            m_finHandle = action;
            mainImageAssetItem.Load(() =>
            {
                // The texture is copied before the callback runs, so the callback can already read
                // TexObject.
                TexObject = mainImageAssetItem.TexObject;
                if (m_finHandle != null)
                    m_finHandle();
            });
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Release()
        {
            // The null check turns a repeated Release into a no-op; afterward, FullPath returns an
            // empty string and Destroy does nothing.
            if (mainImageAssetItem != null)
            {
                mainImageAssetItem.Release();
                mainImageAssetItem = null;
            }
        }

        /// <summary>
        /// Unlike Release, keeps the reference, so FullPath still answers afterward and a later
        /// Release still calls the item's Release.
        /// </summary>
        public void Destroy()
        {
            if (mainImageAssetItem != null)
            {
                mainImageAssetItem.Destroy();
            }
        }

        /// <summary>
        /// 图片资源的全路径
        /// </summary>
        public string FullPath
        {
            // Returns an empty string instead of null once Release has dropped the item, so
            // callers can concatenate or compare the result without a null check.
            get
            {
                if (mainImageAssetItem != null)
                {
                    return mainImageAssetItem.FullPath;
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// Callback for the pending Load, read by the completion lambda only when the item
        /// finishes; it is protected, so derived classes can read or replace it.
        /// </summary>
        protected System.Action m_finHandle;
    }
}
