/*
 * Shows a borderless, always-on-top progress window that starts an install through
 * EngineRunner.InstallAsync when it opens. On success it relaunches the installed UI and exits
 * with code 0; on failure it switches to a failure view that waits for the user to close it with
 * code 1. The constructor builds the control tree once and keeps every changing control in a
 * field. ApplyLanguage then fills all their text from the Strings record that T picks for the
 * current language code. Progress reports update _pct and _stage, which RenderPct, RenderFileRow
 * and RenderSteps read back, while an 80 ms DispatcherTimer spins the ring and pulses three dots
 * until the window closes or the install fails.
 */
using System;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;

namespace Alvavan.Setup;

/// <summary>
/// Self-updater progress window: custom dark chrome with a rotating ring and a
/// pulsing dot row. Runs the install without the setup wizard and relaunches
/// ALVAVAN itself when the install lands.
/// </summary>
public sealed class SilentUpdateWindow : Window
{
    // Chrome palette; brushes are built inline.
    private static readonly Color BackgroundColor = Color.Parse("#0E1320");
    /// <summary>
    /// Text colours: TextC for the title, app name, percent and current step; Text2 for titlebar
    /// glyphs, the status label, the file name, done steps and the footer button; MutedC for the
    /// language code, version, count, note and pending steps.
    /// </summary>
    private static readonly Color TextC = Color.Parse("#EAEEFB");
    private static readonly Color Text2 = Color.Parse("#A4ADC6");
    private static readonly Color MutedC = Color.Parse("#646E85");
    /// <summary>
    /// AccentC paints the ring, the pulse dots and the dot inside the current step; BarC paints the
    /// progress fill and the border of the current step's circle.
    /// </summary>
    private static readonly Color AccentC = Color.Parse("#5B86F7");
    private static readonly Color BarC = Color.Parse("#3B6EF5");
    /// <summary>
    /// GreenC fills the circle of a finished step and GreenTxt colours the Ok word printed at the
    /// end of that row.
    /// </summary>
    private static readonly Color GreenC = Color.Parse("#1FAE63");
    private static readonly Color GreenTxt = Color.Parse("#34D27E");
    /// <summary>
    /// Mono is the default font for the percent and count and the fixed font of the version and
    /// file path; Avalonia tries the comma-separated families in order. Being internal rather than
    /// private, it is reachable from other types in the assembly.
    /// </summary>
    internal static readonly FontFamily Mono = new("Cascadia Mono, Consolas, monospace");

    /// <summary>
    /// One language's UI text, passed positionally in this order. RenderSteps draws one row per
    /// Steps entry and compares each index with _stage. FileCountFormat is a composite format
    /// string that always receives the finished count as {0} and the total as {1}.
    /// </summary>
    private sealed record Strings(
        string Win,
        string App,
        string Updating,
        string Failed,
        string[] Steps,
        string Ok,
        string Note,
        string Background,
        string Close,
        string FileCountFormat);

    /// <summary>
    /// Fa is what T returns for any code it does not list, which also covers the constructor's "fa"
    /// fallback. Like every table here it supplies four Steps, which the stage values 1 to 4 set by
    /// RunAsync step through.
    /// </summary>
    private static readonly Strings Fa = new(
        "به\u200Cروزرسانی ALVAVAN", "پرشین دانلود منیجر",
        "در حال به\u200Cروزرسانی", "به\u200Cروزرسانی ناموفق بود",
        new[] { "دریافت و تأیید بستهٔ به\u200Cروزرسانی", "آماده\u200Cسازی نصب\u200Cکننده", "جای\u200Cگذاری فایل\u200Cها", "پاک\u200Cسازی و راه\u200Cاندازی مجدد" },
        "انجام شد", "برنامه پس از اتمام به\u200Cطور خودکار اجرا می\u200Cشود.",
        "اجرا در پس\u200Cزمینه", "بستن", "{0} / {1} فایل");
    /// <summary>
    /// Win fills both the title text block and the OS window title; App is the line above the
    /// status label, and Note is shown in the footer only while the install has not failed.
    /// </summary>
    private static readonly Strings En = new(
        "ALVAVAN Update", "Persian Download Manager",
        "Updating", "Update failed",
        new[] { "Download & verify update package", "Preparing installer", "Replacing files", "Cleanup and restart" },
        "Done", "ALVAVAN will restart automatically when finished.",
        "Run in background", "Close", "{0} / {1} files");
    private static readonly Strings Ar = new(
        "تحديث ALVAVAN", "بيرشين لإدارة التنزيلات",
        "جارٍ التحديث", "فشل التحديث",
        new[] { "تنزيل حزمة التحديث والتحقق منها", "تحضير المُثبِّت", "استبدال الملفات", "التنظيف وإعادة التشغيل" },
        "تم", "سيتم تشغيل البرنامج تلقائياً بعد الانتهاء.",
        "التشغيل في الخلفية", "إغلاق", "{0} / {1} ملف");
    private static readonly Strings De = new(
        "ALVAVAN-Update", "Persian Download Manager",
        "Wird aktualisiert", "Update fehlgeschlagen",
        new[] { "Updatepaket herunterladen und prüfen", "Installation wird vorbereitet", "Dateien werden ersetzt", "Aufräumen und Neustart" },
        "Fertig", "ALVAVAN startet nach Abschluss automatisch neu.",
        "Im Hintergrund ausführen", "Schließen", "{0} / {1} Dateien");
    private static readonly Strings Tr = new(
        "ALVAVAN güncellemesi", "Persian Download Manager",
        "Güncelleniyor", "Güncelleme başarısız",
        new[] { "Güncelleme paketini indir ve doğrula", "Kurulum hazırlanıyor", "Dosyalar değiştiriliyor", "Temizlik ve yeniden başlatma" },
        "Tamam", "ALVAVAN işlem bitince otomatik olarak yeniden başlar.",
        "Arka planda çalıştır", "Kapat", "{0} / {1} dosya");
    private static readonly Strings Fr = new(
        "Mise à jour de ALVAVAN", "Persian Download Manager",
        "Mise à jour en cours", "La mise à jour a échoué",
        new[] { "Téléchargement et vérification du paquet de mise à jour", "Préparation de l’assistant d’installation", "Remplacement des fichiers", "Nettoyage et redémarrage" },
        "Terminé", "ALVAVAN redémarrera automatiquement à la fin de la mise à jour.",
        "Exécuter en arrière-plan", "Fermer", "{0} / {1} fichiers");
    private static readonly Strings EsEs = new(
        "Actualización de ALVAVAN", "Persian Download Manager",
        "Actualizando", "Error al actualizar",
        new[] { "Descarga y verificación del paquete de actualización", "Preparación del instalador", "Sustitución de archivos", "Limpieza y reinicio" },
        "Listo", "ALVAVAN se reiniciará automáticamente cuando termine la actualización.",
        "Ejecutar en segundo plano", "Cerrar", "{0} / {1} archivos");
    private static readonly Strings EsMx = new(
        "Actualización de ALVAVAN", "Persian Download Manager",
        "Actualizando", "No se pudo actualizar",
        new[] { "Descarga y verificación del paquete de actualización", "Preparación del instalador", "Reemplazo de archivos", "Limpieza y reinicio" },
        "Listo", "ALVAVAN se reiniciará automáticamente al terminar la actualización.",
        "Ejecutar en segundo plano", "Cerrar", "{0} / {1} archivos");
    private static readonly Strings PtPt = new(
        "Atualização do ALVAVAN", "Persian Download Manager",
        "A atualizar", "Falha na atualização",
        new[] { "Transferência e verificação do pacote de atualização", "Preparação do instalador", "Substituição de ficheiros", "Limpeza e reinício" },
        "Concluído", "O ALVAVAN reiniciará automaticamente quando a atualização estiver concluída.",
        "Executar em segundo plano", "Fechar", "{0} / {1} ficheiros");
    private static readonly Strings PtBr = new(
        "Atualização do ALVAVAN", "Persian Download Manager",
        "Atualizando", "Falha na atualização",
        new[] { "Download e verificação do pacote de atualização", "Preparação do instalador", "Substituição de arquivos", "Limpeza e reinicialização" },
        "Concluído", "O ALVAVAN será reiniciado automaticamente quando a atualização for concluída.",
        "Executar em segundo plano", "Fechar", "{0} / {1} arquivos");
    private static readonly Strings Ca = new(
        "Actualització del ALVAVAN", "Persian Download Manager",
        "Actualització en curs", "No s’ha pogut actualitzar",
        new[] { "Descàrrega i verificació del paquet d’actualització", "Preparació de l’instal·lador", "Substitució dels fitxers", "Neteja i reinici" },
        "Fet", "El ALVAVAN es reiniciarà automàticament quan acabi l’actualització.",
        "Executa en segon pla", "Tanca", "{0} / {1} fitxers");
    /// <summary>
    /// CaEsValencia is picked only by the exact code "ca-ES-valencia"; T checks "ca" as a separate
    /// string, so neither code selects the other's table.
    /// </summary>
    private static readonly Strings CaEsValencia = new(
        "Actualització del ALVAVAN", "Persian Download Manager",
        "Actualització en curs", "No s’ha pogut actualitzar",
        new[] { "Descàrrega i verificació del paquet d’actualització", "Preparació de l’instal·lador", "Substitució dels fitxers", "Neteja i reinici" },
        "Fet", "El ALVAVAN es reiniciarà automàticament quan acabe l’actualització.",
        "Executa en segon pla", "Tancar", "{0} / {1} fitxers");
    private static readonly Strings Gl = new(
        "Actualización de ALVAVAN", "Persian Download Manager",
        "Actualizando", "Fallou a actualización",
        new[] { "Descargar e verificar o paquete de actualización", "Preparar o instalador", "Substituír os ficheiros", "Limpar e reiniciar" },
        "Feito", "ALVAVAN volverá abrirse automaticamente cando remate a actualización.",
        "Executar en segundo plano", "Pechar", "{0} / {1} ficheiros");
    private static readonly Strings It = new(
        "Aggiornamento di ALVAVAN", "Persian Download Manager",
        "Aggiornamento in corso", "Aggiornamento non riuscito",
        new[] { "Download e verifica del pacchetto di aggiornamento", "Preparazione del programma di installazione", "Sostituzione dei file", "Pulizia e riavvio" },
        "Fine", "ALVAVAN si riavvierà automaticamente al termine dell’aggiornamento.",
        "Esegui in background", "Chiudi", "{0} / {1} file");
    private static readonly Strings Ja = new(
        "ALVAVAN の更新", "Persian Download Manager",
        "更新中", "更新に失敗しました",
        new[] { "更新パッケージのダウンロードと検証", "インストーラーの準備", "ファイルの置き換え", "クリーンアップと再起動" },
        "完了", "更新が完了すると、ALVAVAN は自動的に再起動します。",
        "バックグラウンドで実行", "閉じる", "{0} / {1} ファイル");
    /// <summary>
    /// Ko's count format puts words before and after the numbers; string.Format only replaces the
    /// placeholders, so the surrounding text can sit anywhere.
    /// </summary>
    private static readonly Strings Ko = new(
        "ALVAVAN 업데이트", "Persian Download Manager",
        "업데이트 중", "업데이트 실패",
        new[] { "업데이트 패키지 다운로드 및 검증", "설치 프로그램 준비", "파일 교체", "정리 및 다시 시작" },
        "완료", "업데이트가 끝나면 PDM이 자동으로 다시 시작됩니다.",
        "백그라운드에서 실행", "닫기", "파일 {0}/{1}개");
    /// <summary>
    /// Script-tagged codes such as zh-Hans, zh-Hant, sr-Cyrl and sr-Latn each reach their own table
    /// through an exact match in T.
    /// </summary>
    private static readonly Strings ZhHans = new(
        "ALVAVAN 更新", "Persian Download Manager",
        "正在更新", "更新失败",
        new[] { "下载并验证更新包", "准备安装程序", "替换文件", "清理并重启" },
        "完成", "更新完成后，ALVAVAN 将自动重启。",
        "在后台运行", "关闭", "{0} / {1} 个文件");
    private static readonly Strings ZhHant = new(
        "ALVAVAN 更新", "Persian Download Manager",
        "正在更新", "更新失敗",
        new[] { "下載並驗證更新套件", "準備安裝程式", "取代檔案", "清理並重新啟動" },
        "完成", "更新完成後，ALVAVAN 會自動重新啟動。",
        "在背景執行", "關閉", "{0} / {1} 個檔案");
    private static readonly Strings Ru = new(
        "Обновление ALVAVAN", "Persian Download Manager",
        "Обновление", "Не удалось выполнить обновление",
        new[] { "Загрузка и проверка пакета обновления", "Подготовка установщика", "Замена файлов", "Очистка и перезапуск" },
        "Готово", "После обновления ALVAVAN перезапустится автоматически.",
        "Выполнять в фоновом режиме", "Закрыть", "Файлы: {0} из {1}");
    private static readonly Strings Uk = new(
        "Оновлення ALVAVAN", "Persian Download Manager",
        "Оновлення", "Не вдалося виконати оновлення",
        new[] { "Завантаження й перевірка пакета оновлення", "Підготовка інсталятора", "Заміна файлів", "Очищення й перезапуск" },
        "Готово", "Після оновлення ALVAVAN перезапуститься автоматично.",
        "Виконувати у фоновому режимі", "Закрити", "Файли: {0} з {1}");
    private static readonly Strings Nl = new(
        "ALVAVAN-update", "Persian Download Manager",
        "Bezig met bijwerken", "Update mislukt",
        new[] { "Updatepakket downloaden en verifiëren", "Installatieprogramma voorbereiden", "Bestanden vervangen", "Opschonen en opnieuw starten" },
        "Gereed", "ALVAVAN wordt na de update automatisch opnieuw gestart.",
        "Op de achtergrond uitvoeren", "Sluiten", "{0} / {1} bestanden");
    private static readonly Strings Sv = new(
        "ALVAVAN-uppdatering", "Persian Download Manager",
        "Uppdaterar", "Uppdateringen misslyckades",
        new[] { "Ladda ned och verifiera uppdateringspaketet", "Förbereda installationsprogrammet", "Ersätta filer", "Rensa och starta om" },
        "Klar", "ALVAVAN startar om automatiskt när uppdateringen är klar.",
        "Kör i bakgrunden", "Stäng", "{0} / {1} filer");
    private static readonly Strings Da = new(
        "ALVAVAN-opdatering", "Persian Download Manager",
        "Opdaterer", "Opdateringen mislykkedes",
        new[] { "Henter og kontrollerer opdateringspakken", "Klargør installationsprogrammet", "Udskifter filer", "Rydder op og genstarter" },
        "Færdig", "ALVAVAN genstarter automatisk, når opdateringen er færdig.",
        "Kør i baggrunden", "Luk", "{0} / {1} filer");
    private static readonly Strings Nb = new(
        "ALVAVAN-oppdatering", "Persian Download Manager",
        "Oppdaterer", "Oppdateringen mislyktes",
        new[] { "Laster ned og kontrollerer oppdateringspakken", "Klargjør installasjonsprogrammet", "Bytter ut filer", "Rydder opp og starter på nytt" },
        "Ferdig", "ALVAVAN starter automatisk på nytt når oppdateringen er ferdig.",
        "Kjør i bakgrunnen", "Lukk", "{0} / {1} filer");
    private static readonly Strings Nn = new(
        "ALVAVAN-oppdatering", "Persian Download Manager",
        "Oppdaterer", "Oppdateringa mislukkast",
        new[] { "Lastar ned og kontrollerer oppdateringspakken", "Gjer klar installasjonsprogrammet", "Byter ut filer", "Ryddar opp og startar på nytt" },
        "Ferdig", "ALVAVAN startar automatisk på nytt når oppdateringa er ferdig.",
        "Køyr i bakgrunnen", "Lukk", "{0} / {1} filer");
    private static readonly Strings Pl = new(
        "Aktualizacja ALVAVAN", "Persian Download Manager",
        "Trwa aktualizacja", "Aktualizacja nie powiodła się",
        new[] { "Pobieranie i weryfikowanie pakietu aktualizacji", "Przygotowywanie instalatora", "Zastępowanie plików", "Czyszczenie i ponowne uruchamianie" },
        "Gotowe", "Po zakończeniu aktualizacji ALVAVAN uruchomi się ponownie automatycznie.",
        "Uruchom w tle", "Zamknij", "Pliki: {0} / {1}");
    private static readonly Strings Fi = new(
        "ALVAVAN-päivitys", "Persian Download Manager",
        "Päivitetään", "Päivitys ei onnistunut",
        new[] { "Ladataan ja tarkistetaan päivityspaketti", "Valmistellaan asennusohjelmaa", "Korvataan tiedostoja", "Siivotaan ja käynnistetään uudelleen" },
        "Valmis", "ALVAVAN käynnistyy automaattisesti uudelleen päivityksen päätyttyä.",
        "Jatka taustalla", "Sulje", "Tiedostot: {0} / {1}");
    private static readonly Strings Cs = new(
        "Aktualizace ALVAVAN", "Persian Download Manager",
        "Probíhá aktualizace", "Aktualizace se nezdařila",
        new[] { "Stahování a ověřování balíčku aktualizace", "Příprava instalačního programu", "Nahrazování souborů", "Úklid souborů a restart" },
        "Hotovo", "ALVAVAN se po dokončení automaticky restartuje.",
        "Pokračovat na pozadí", "Zavřít", "Soubory: {0} / {1}");
    private static readonly Strings Sk = new(
        "Aktualizácia ALVAVAN", "Persian Download Manager",
        "Prebieha aktualizácia", "Aktualizácia zlyhala",
        new[] { "Sťahovanie a overovanie balíka aktualizácie", "Príprava inštalátora", "Nahrádzanie súborov", "Vyčistenie súborov a reštart" },
        "Hotovo", "ALVAVAN sa po dokončení automaticky reštartuje.",
        "Pokračovať na pozadí", "Zatvoriť", "Súbory: {0} / {1}");
    private static readonly Strings Ro = new(
        "Actualizare ALVAVAN", "Persian Download Manager",
        "Se actualizează", "Actualizarea a eșuat",
        new[] { "Descărcarea și verificarea pachetului de actualizare", "Pregătirea programului de instalare", "Înlocuirea fișierelor", "Curățare și repornire" },
        "Gata", "ALVAVAN va reporni automat la finalizarea actualizării.",
        "Rulează în fundal", "Închide", "Fișiere: {0} / {1}");
    private static readonly Strings Hu = new(
        "ALVAVAN-frissítés", "Persian Download Manager",
        "Frissítés folyamatban", "A frissítés sikertelen",
        new[] { "A frissítőcsomag letöltése és ellenőrzése", "A telepítő előkészítése", "A fájlok cseréje", "A művelet lezárása és újraindítás" },
        "Kész", "A ALVAVAN a frissítés befejezése után automatikusan újraindul.",
        "Futtatás a háttérben", "Bezárás", "Fájlok: {0} / {1}");
    private static readonly Strings El = new(
        "Ενημέρωση του ALVAVAN", "Persian Download Manager",
        "Ενημέρωση σε εξέλιξη", "Η ενημέρωση απέτυχε",
        new[] { "Λήψη και επαλήθευση του πακέτου ενημέρωσης", "Προετοιμασία του προγράμματος εγκατάστασης", "Αντικατάσταση αρχείων", "Εκκαθάριση και επανεκκίνηση" },
        "Ολοκληρώθηκε", "Το ALVAVAN θα επανεκκινηθεί αυτόματα μόλις ολοκληρωθεί η ενημέρωση.",
        "Εκτέλεση στο παρασκήνιο", "Κλείσιμο", "{0} / {1} αρχεία");
    private static readonly Strings Vi = new(
        "Cập nhật ALVAVAN", "Persian Download Manager",
        "Đang cập nhật", "Cập nhật thất bại",
        new[] { "Tải xuống và xác minh gói cập nhật", "Chuẩn bị trình cài đặt", "Thay thế tệp", "Dọn dẹp và khởi động lại" },
        "Hoàn tất", "ALVAVAN sẽ tự khởi động lại khi cập nhật xong.",
        "Chạy trong nền", "Đóng", "{0} / {1} tệp");
    private static readonly Strings Id = new(
        "Pembaruan ALVAVAN", "Persian Download Manager",
        "Memperbarui", "Pembaruan gagal",
        new[] { "Mengunduh dan memverifikasi paket pembaruan", "Menyiapkan program pemasangan", "Mengganti file", "Membersihkan dan memulai ulang" },
        "Selesai", "ALVAVAN akan dimulai ulang secara otomatis setelah pembaruan selesai.",
        "Jalankan di latar belakang", "Tutup", "{0} / {1} file");
    private static readonly Strings Hr = new(
        "Ažuriranje ALVAVAN-a", "Persian Download Manager",
        "Ažuriranje", "Ažuriranje nije uspjelo",
        new[] { "Preuzimanje i provjera paketa ažuriranja", "Priprema instalacijskog programa", "Zamjena datoteka", "Čišćenje i ponovno pokretanje" },
        "Gotovo", "ALVAVAN će se automatski ponovno pokrenuti nakon završetka ažuriranja.",
        "Pokreni u pozadini", "Zatvori", "Broj datoteka: {0} / {1}");
    private static readonly Strings Et = new(
        "ALVAVAN-i värskendamine", "Persian Download Manager",
        "Värskendamine", "Värskendamine nurjus",
        new[] { "Värskenduspaketi allalaadimine ja kontroll", "Installimise ettevalmistamine", "Failide asendamine", "Puhastamine ja taaskäivitamine" },
        "Valmis", "ALVAVAN käivitub värskendamise lõppedes automaatselt uuesti.",
        "Käivita taustal", "Sulge", "Faile: {0} / {1}");
    private static readonly Strings Lt = new(
        "ALVAVAN naujinimas", "Persian Download Manager",
        "Naujinama", "Naujinti nepavyko",
        new[] { "Naujinimo paketo atsisiuntimas ir patikra", "Pasirengimas diegti", "Failų keitimas", "Tvarkymas ir paleidimas iš naujo" },
        "Atlikta", "Baigus naujinti ALVAVAN bus automatiškai paleista iš naujo.",
        "Paleisti fone", "Uždaryti", "Failai: {0} / {1}");
    private static readonly Strings Lv = new(
        "ALVAVAN atjauninājums", "Persian Download Manager",
        "Atjaunināšana", "Atjaunināšana neizdevās",
        new[] { "Atjauninājuma pakotnes lejupielāde un pārbaude", "Instalētāja sagatavošana", "Failu aizstāšana", "Tīrīšana un atkārtota palaišana" },
        "Gatavs", "Kad atjaunināšana būs pabeigta, ALVAVAN automātiski tiks palaists no jauna.",
        "Turpināt fonā", "Aizvērt", "Faili: {0} / {1}");
    private static readonly Strings Sl = new(
        "Posodobitev ALVAVAN", "Persian Download Manager",
        "Posodabljanje", "Posodobitev ni uspela",
        new[] { "Prenos in preverjanje paketa posodobitve", "Priprava namestitvenega programa", "Zamenjava datotek", "Čiščenje in ponovni zagon" },
        "Končano", "Po končani posodobitvi se bo ALVAVAN samodejno znova zagnal.",
        "Nadaljuj v ozadju", "Zapri", "Datoteke: {0} / {1}");
    private static readonly Strings Bg = new(
        "Актуализация на ALVAVAN", "Persian Download Manager",
        "Актуализиране", "Актуализацията е неуспешна",
        new[] { "Изтегляне и проверка на пакета за актуализация", "Подготовка на инсталационната програма", "Замяна на файловете", "Почистване и повторно стартиране" },
        "Готово", "ALVAVAN ще се стартира отново автоматично след завършване.",
        "Изпълнение във фонов режим", "Затвори", "{0} / {1} файла");
    private static readonly Strings SrCyrl = new(
        "Ажурирање ALVAVAN-а", "Persian Download Manager",
        "Ажурирање", "Ажурирање није успело",
        new[] { "Преузимање и провера пакета за ажурирање", "Припрема инсталационог програма", "Замена датотека", "Чишћење и поновно покретање" },
        "Готово", "ALVAVAN ће се аутоматски поново покренути по завршетку.",
        "Покрени у позадини", "Затвори", "Датотеке: {0} / {1}");
    private static readonly Strings SrLatn = new(
        "Ažuriranje ALVAVAN-a", "Persian Download Manager",
        "Ažuriranje", "Ažuriranje nije uspelo",
        new[] { "Preuzimanje i provera paketa za ažuriranje", "Priprema instalacionog programa", "Zamena datoteka", "Čišćenje i ponovno pokretanje" },
        "Gotovo", "ALVAVAN će se automatski ponovo pokrenuti po završetku.",
        "Pokreni u pozadini", "Zatvori", "Datoteke: {0} / {1}");
    private static readonly Strings Bs = new(
        "Ažuriranje ALVAVAN-a", "Persian Download Manager",
        "Ažuriranje", "Ažuriranje nije uspjelo",
        new[] { "Preuzimanje i provjera paketa ažuriranja", "Priprema instalacijskog programa", "Zamjena datoteka", "Čišćenje i ponovo pokretanje" },
        "Gotovo", "ALVAVAN će se automatski ponovo pokrenuti nakon završetka ažuriranja.",
        "Pokreni u pozadini", "Zatvori", "Broj datoteka: {0} / {1}");
    private static readonly Strings Ms = new(
        "Kemas kini ALVAVAN", "Persian Download Manager",
        "Mengemas kini", "Kemas kini gagal",
        new[] { "Muat turun dan sahkan pakej kemas kini", "Menyediakan pemasang", "Menggantikan fail", "Pembersihan dan mula semula" },
        "Selesai", "ALVAVAN akan dimulakan semula secara automatik selepas kemas kini selesai.",
        "Jalankan di latar belakang", "Tutup", "{0} / {1} fail");
    private static readonly Strings Af = new(
        "ALVAVAN-opdatering", "Persian Download Manager",
        "Dateer tans op", "Opdatering het misluk",
        new[] { "Laai opdateringspakket af en verifieer dit", "Berei installeerder voor", "Vervang lêers", "Maak skoon en herbegin" },
        "Klaar", "ALVAVAN sal outomaties herbegin wanneer die opdatering klaar is.",
        "Werk in die agtergrond", "Sluit", "{0} / {1} lêers");
    private static readonly Strings He = new(
        "עדכון ALVAVAN", "Persian Download Manager",
        "העדכון מתבצע", "העדכון נכשל",
        new[] { "הורדה ואימות של חבילת העדכון", "הכנת תוכנית ההתקנה", "החלפת קבצים", "ניקוי והפעלה מחדש" },
        "סיום", "\u200FPDM יופעל מחדש אוטומטית בסיום.", // RLM keeps the line right-to-left despite the leading latin name
        "הפעלה ברקע", "סגירה", "{0} מתוך {1} קבצים");
    private static readonly Strings Mk = new(
        "Ажурирање на ALVAVAN", "Persian Download Manager",
        "Се ажурира", "Ажурирањето не успеа",
        new[] { "Преземање и проверка на пакетот за ажурирање", "Подготовка на инсталаторот", "Замена на датотеките", "Чистење и рестартирање" },
        "Готово", "ALVAVAN автоматски ќе се рестартира по ажурирањето.",
        "Продолжи во заднина", "Затвори", "{0} / {1} датотеки");
    private static readonly Strings Is = new(
        "Uppfærsla ALVAVAN", "Persian Download Manager",
        "Uppfærsla í gangi", "Uppfærsla mistókst",
        new[] { "Sæki og staðfesti uppfærslupakka", "Undirbý uppsetningarforrit", "Skipti um skrár", "Hreinsa til og endurræsi" },
        "Lokið", "ALVAVAN endurræsist sjálfkrafa þegar uppfærslunni lýkur.",
        "Keyra í bakgrunni", "Loka", "{0} / {1} skrár");
    private static readonly Strings Hy = new(
        "ALVAVAN-ի թարմացում", "Persian Download Manager",
        "Թարմացվում է", "Թարմացումը չհաջողվեց",
        new[] { "Թարմացման փաթեթի ներբեռնում և ստուգում", "Տեղակայիչի նախապատրաստում", "Ֆայլերի փոխարինում", "Մաքրում և վերագործարկում" },
        "Ավարտված", "Թարմացման ավարտին ALVAVAN-ն ավտոմատ կվերագործարկվի։",
        "Շարունակել հետին պլանում", "Փակել", "{0} / {1} ֆայլ");
    private static readonly Strings Be = new(
        "Абнаўленне ALVAVAN", "Persian Download Manager",
        "Абнаўленне…", "Не ўдалося абнавіць",
        new[] { "Спампоўка і праверка пакета абнаўлення", "Падрыхтоўка ўсталёўшчыка", "Замена файлаў", "Ачыстка і перазапуск" },
        "Гатова", "Пасля абнаўлення ALVAVAN аўтаматычна перазапусціцца.",
        "Працягнуць у фонавым рэжыме", "Закрыць", "Файлы: {0} / {1}");
    private static readonly Strings Th = new(
        "อัปเดต ALVAVAN", "Persian Download Manager",
        "กำลังอัปเดต", "อัปเดตไม่สำเร็จ",
        new[] { "ดาวน์โหลดและตรวจสอบแพ็กเกจอัปเดต", "เตรียมโปรแกรมติดตั้ง", "แทนที่ไฟล์", "ล้างไฟล์ชั่วคราวและเริ่มโปรแกรมใหม่" },
        "เสร็จสิ้น", "ALVAVAN จะเปิดขึ้นใหม่โดยอัตโนมัติเมื่ออัปเดตเสร็จ",
        "ทำงานเบื้องหลัง", "ปิด", "{0} / {1} ไฟล์");
    private static readonly Strings Sq = new(
        "Përditësimi i ALVAVAN-së", "Persian Download Manager",
        "Po përditësohet", "Përditësimi dështoi",
        new[] { "Shkarkimi dhe verifikimi i paketës së përditësimit", "Përgatitja e instaluesit", "Zëvendësimi i skedarëve", "Pastrimi dhe rinisja" },
        "Përfundoi", "ALVAVAN do të riniset automatikisht në fund.",
        "Vazhdo në sfond", "Mbyll", "{0} / {1} skedarë");
    private static readonly Strings Az = new(
        "ALVAVAN yeniləməsi", "Persian Download Manager",
        "Yenilənir", "Yeniləmə uğursuz oldu",
        new[] { "Yeniləmə paketinin endirilməsi və yoxlanması", "Quraşdırıcının hazırlanması", "Faylların əvəzlənməsi", "Təmizləmə və yenidən işəsalma" },
        "Hazır", "Yeniləmə tamamlandıqda ALVAVAN avtomatik olaraq yenidən işə düşəcək.",
        "Arxa planda işlət", "Bağla", "{0} / {1} fayl");
    private static readonly Strings Fil = new(
        "Update ng ALVAVAN", "Persian Download Manager",
        "Ina-update", "Nabigo ang update",
        new[] { "I-download at beripikahin ang package ng update", "Inihahanda ang installer", "Pinapalitan ang mga file", "Nililinis ang mga pansamantalang file at nire-restart ang ALVAVAN" },
        "Tapos na", "Awtomatikong magre-restart ang ALVAVAN kapag tapos na.",
        "Ipatuloy sa background", "Isara", "{0} / {1} file");
    /// <summary>
    /// Hi puts {1} before {0}, so with 112 of 223 files the total is printed first; RenderFileRow
    /// passes done then total and lets the placeholder indexes arrange them.
    /// </summary>
    private static readonly Strings Hi = new(
        "ALVAVAN अपडेट", "Persian Download Manager",
        "अपडेट हो रहा है", "अपडेट विफल रहा",
        new[] { "अपडेट पैकेज डाउनलोड करना और उसकी जाँच करना", "इंस्टॉलर तैयार करना", "फ़ाइलें बदलना", "सफ़ाई करना और फिर से शुरू करना" },
        "पूरा हुआ", "अपडेट पूरा होने पर ALVAVAN अपने-आप फिर से शुरू होगा।",
        "बैकग्राउंड में चलाएँ", "बंद करें", "{1} में से {0} फ़ाइलें");
    private static readonly Strings Eu = new(
        "PDMren eguneratzea", "Persian Download Manager",
        "Eguneratzen", "Eguneratzeak huts egin du",
        new[] { "Eguneratze-paketea deskargatu eta egiaztatzea", "Instalatzailea prestatzea", "Fitxategiak ordeztea", "Garbiketa eta berrabiaraztea" },
        "Eginda", "Amaitzean, ALVAVAN automatikoki berrabiaraziko da.",
        "Exekutatu atzeko planoan", "Itxi", "{0} / {1} fitxategi");
    private static readonly Strings Ta = new(
        "ALVAVAN புதுப்பிப்பு", "Persian Download Manager",
        "புதுப்பிக்கப்படுகிறது", "புதுப்பிக்க முடியவில்லை",
        new[] { "புதுப்பிப்புத் தொகுப்பைப் பதிவிறக்கிச் சரிபார்த்தல்", "நிறுவியைத் தயாரித்தல்", "கோப்புகளை மாற்றுதல்", "தற்காலிகக் கோப்புகளை அகற்றி மறுதொடக்கம் செய்தல்" },
        "முடிந்தது", "புதுப்பிப்பு முடிந்ததும் ALVAVAN தானாக மறுதொடக்கம் செய்யும்.",
        "பின்னணியில் இயக்கு", "மூடு", "{0} / {1} கோப்புகள்");
    private static readonly Strings Bn = new(
        "ALVAVAN আপডেট", "Persian Download Manager",
        "আপডেট হচ্ছে", "আপডেট ব্যর্থ হয়েছে",
        new[] { "আপডেট প্যাকেজ ডাউনলোড ও যাচাই", "ইনস্টলার প্রস্তুত করা হচ্ছে", "ফাইল প্রতিস্থাপন করা হচ্ছে", "পরিষ্কার করে পুনরায় চালু করা হচ্ছে" },
        "সম্পন্ন", "শেষ হলে ALVAVAN নিজে থেকেই আবার চালু হবে।",
        "পটভূমিতে চালান", "বন্ধ করুন", "{1}টি ফাইলের মধ্যে {0}টি");
    private static readonly Strings Uz = new(
        "ALVAVAN yangilanishi", "Persian Download Manager",
        "Yangilanmoqda", "Yangilab bo‘lmadi",
        new[] { "Yangilanish paketini yuklab olish va tekshirish", "O‘rnatkichni tayyorlash", "Fayllarni almashtirish", "Tozalash va qayta ishga tushirish" },
        "Tayyor", "Ish tugagach, ALVAVAN avtomatik qayta ishga tushadi.",
        "Fonda davom ettirish", "Yopish", "{1} ta fayldan {0} tasi");
    private static readonly Strings Ur = new(
        "ALVAVAN اپ ڈیٹ", "Persian Download Manager",
        "اپ ڈیٹ جاری ہے", "اپ ڈیٹ ناکام رہی",
        new[] { "اپ ڈیٹ پیکیج ڈاؤن لوڈ کرنا اور اس کی تصدیق کرنا", "تنصیبی پروگرام تیار کرنا", "فائلیں بدلنا", "صفائی اور دوبارہ آغاز" },
        "مکمل", "کام مکمل ہونے پر ALVAVAN خود بخود دوبارہ شروع ہو جائے گا۔",
        "پس منظر میں جاری رکھیں", "بند کریں", "{1} میں سے {0} فائلیں");
    private static readonly Strings Mr = new(
        "ALVAVAN अद्यतन", "Persian Download Manager",
        "अद्यतन सुरू आहे", "अद्यतन अयशस्वी झाले",
        new[] { "अद्यतन पॅकेज डाउनलोड आणि सत्यापित करत आहे", "स्थापना कार्यक्रम तयार करत आहे", "फाइल बदलत आहे", "आवराआवर आणि पुन्हा सुरू करणे" },
        "पूर्ण", "अद्यतन पूर्ण झाल्यावर ALVAVAN आपोआप पुन्हा सुरू होईल.",
        "पार्श्वभूमीत सुरू ठेवा", "बंद करा", "{1} पैकी {0} फाइल");
    private static readonly Strings Te = new(
        "ALVAVAN నవీకరణ", "Persian Download Manager",
        "నవీకరిస్తోంది", "నవీకరణ విఫలమైంది",
        new[] { "నవీకరణ ప్యాకేజీని డౌన్\u200Cలోడ్ చేసి ధ్రువీకరిస్తోంది", "ఇన్\u200Cస్టాలర్\u200Cను సిద్ధం చేస్తోంది", "ఫైళ్లను భర్తీ చేస్తోంది", "తాత్కాలిక ఫైళ్లను తీసివేసి యాప్\u200Cను మళ్లీ తెరుస్తోంది" },
        "పూర్తయింది", "నవీకరణ పూర్తయ్యాక ALVAVAN స్వయంగా మళ్లీ తెరుచుకుంటుంది.",
        "నేపథ్యంలో కొనసాగించండి", "మూసివేయండి", "{1} ఫైళ్లలో {0}");
    private static readonly Strings Gu = new(
        "ALVAVAN અપડેટ", "Persian Download Manager",
        "અપડેટ થઈ રહ્યું છે", "અપડેટ નિષ્ફળ ગયું",
        new[] { "અપડેટ પૅકેજ ડાઉનલોડ અને ચકાસી રહ્યું છે", "ઇન્સ્ટોલર તૈયાર કરી રહ્યું છે", "ફાઇલો બદલી રહ્યું છે", "અસ્થાયી ફાઇલો દૂર કરીને ફરી શરૂ કરી રહ્યું છે" },
        "પૂર્ણ", "અપડેટ પૂરું થાય ત્યારે ALVAVAN આપમેળે ફરી શરૂ થશે.",
        "પૃષ્ઠભૂમિમાં ચાલુ રાખો", "બંધ કરો", "{1}માંથી {0} ફાઇલો");
    private static readonly Strings Pa = new(
        "ALVAVAN ਅੱਪਡੇਟ", "Persian Download Manager",
        "ਅੱਪਡੇਟ ਹੋ ਰਿਹਾ ਹੈ", "ਅੱਪਡੇਟ ਅਸਫ਼ਲ ਰਿਹਾ",
        new[] { "ਅੱਪਡੇਟ ਪੈਕੇਜ ਡਾਊਨਲੋਡ ਕਰਨਾ ਤੇ ਤਸਦੀਕ ਕਰਨਾ", "ਇੰਸਟਾਲਰ ਤਿਆਰ ਕਰਨਾ", "ਫ਼ਾਈਲਾਂ ਬਦਲਣੀਆਂ", "ਸਫ਼ਾਈ ਤੇ ਮੁੜ ਚਾਲੂ ਕਰਨਾ" },
        "ਮੁਕੰਮਲ", "ਮੁਕੰਮਲ ਹੋਣ ਉੱਤੇ ALVAVAN ਆਪਣੇ ਆਪ ਮੁੜ ਚਾਲੂ ਹੋ ਜਾਵੇਗਾ।",
        "ਪਿਛੋਕੜ ਵਿੱਚ ਚਲਾਓ", "ਬੰਦ ਕਰੋ", "{0} / {1} ਫ਼ਾਈਲਾਂ");
    private static readonly Strings Kn = new(
        "ALVAVAN ನವೀಕರಣ", "Persian Download Manager",
        "ನವೀಕರಿಸಲಾಗುತ್ತಿದೆ", "ನವೀಕರಣ ವಿಫಲವಾಗಿದೆ",
        new[] { "ನವೀಕರಣ ಪ್ಯಾಕೇಜ್ ಡೌನ್\u200Cಲೋಡ್ ಮಾಡಿ ಪರಿಶೀಲಿಸಲಾಗುತ್ತಿದೆ", "ಸ್ಥಾಪಕವನ್ನು ಸಿದ್ಧಪಡಿಸಲಾಗುತ್ತಿದೆ", "ಕಡತಗಳನ್ನು ಬದಲಾಯಿಸಲಾಗುತ್ತಿದೆ", "ಸ್ವಚ್ಛಗೊಳಿಸಿ ಮರುಪ್ರಾರಂಭಿಸಲಾಗುತ್ತಿದೆ" },
        "ಮುಗಿದಿದೆ", "ನವೀಕರಣ ಮುಗಿದ ಬಳಿಕ ALVAVAN ತಾನಾಗಿಯೇ ಮರುಪ್ರಾರಂಭವಾಗುತ್ತದೆ.",
        "ಹಿನ್ನೆಲೆಯಲ್ಲಿ ಚಲಾಯಿಸಿ", "ಮುಚ್ಚಿ", "{0} / {1} ಕಡತಗಳು");
    private static readonly Strings Ne = new(
        "ALVAVAN अद्यावधिक", "Persian Download Manager",
        "अद्यावधिक हुँदै छ", "अद्यावधिक असफल भयो",
        new[] { "अद्यावधिक प्याकेज डाउनलोड र प्रमाणीकरण", "स्थापनाकर्ता तयार गर्दै", "फाइलहरू फेर्दै", "सफाइ र पुनः सुरु" },
        "पूरा भयो", "सकिएपछि ALVAVAN स्वतः फेरि सुरु हुनेछ।",
        "पृष्ठभूमिमा चलाउनुहोस्", "बन्द गर्नुहोस्", "{0} / {1} फाइल");
    private static readonly Strings Kk = new(
        "ALVAVAN жаңартуы", "Persian Download Manager",
        "Жаңартылып жатыр", "Жаңарту сәтсіз аяқталды",
        new[] { "Жаңарту пакетін жүктеп алу және тексеру", "Орнатқышты дайындау", "Файлдарды ауыстыру", "Тазалау және қайта іске қосу" },
        "Дайын", "Жаңарту аяқталған соң ALVAVAN автоматты түрде қайта іске қосылады.",
        "Фонда орындау", "Жабу", "{0} / {1} файл");
    private static readonly Strings Ka = new(
        "ALVAVAN-ის განახლება", "Persian Download Manager",
        "განახლება მიმდინარეობს", "განახლება ვერ მოხერხდა",
        new[] { "განახლების პაკეტის ჩამოტვირთვა და შემოწმება", "დამყენებლის მომზადება", "ფაილების ჩანაცვლება", "გასუფთავება და ხელახლა გაშვება" },
        "მზადაა", "განახლების დასრულების შემდეგ ALVAVAN ავტომატურად გაეშვება ხელახლა.",
        "ფონურად გაშვება", "დახურვა", "{0} / {1} ფაილი");
    private static readonly Strings Ml = new(
        "ALVAVAN അപ്\u200Cഡേറ്റ്", "Persian Download Manager",
        "അപ്\u200Cഡേറ്റ് ചെയ്യുന്നു", "അപ്\u200Cഡേറ്റ് പരാജയപ്പെട്ടു",
        new[] { "അപ്\u200Cഡേറ്റ് പാക്കേജ് ഡൗൺലോഡ് ചെയ്ത് പരിശോധിക്കുന്നു", "ഇൻസ്റ്റാളർ തയ്യാറാക്കുന്നു", "ഫയലുകൾ മാറ്റിസ്ഥാപിക്കുന്നു", "വൃത്തിയാക്കി വീണ്ടും ആരംഭിക്കുന്നു" },
        "പൂർത്തിയായി", "അപ്\u200Cഡേറ്റ് പൂർത്തിയാകുമ്പോൾ ALVAVAN സ്വയം പുനരാരംഭിക്കും.",
        "പശ്ചാത്തലത്തിൽ പ്രവർത്തിപ്പിക്കുക", "അടയ്ക്കുക", "{0} / {1} ഫയലുകൾ");
    private static readonly Strings Cy = new(
        "Diweddaru ALVAVAN", "Persian Download Manager",
        "Wrthi'n diweddaru", "Methodd y diweddariad",
        new[] { "Lawrlwytho a dilysu'r pecyn diweddaru", "Paratoi'r rhaglen osod", "Amnewid ffeiliau", "Glanhau ac ailgychwyn" },
        "Wedi gorffen", "Bydd ALVAVAN yn ailgychwyn yn awtomatig ar ôl gorffen.",
        "Rhedeg yn y cefndir", "Cau", "{0} / {1} ffeil");
    private static readonly Strings Ga = new(
        "Nuashonrú ALVAVAN", "Persian Download Manager",
        "Á nuashonrú", "Theip ar an nuashonrú",
        new[] { "Íoslódáil agus fíoraigh an pacáiste nuashonraithe", "An suiteálaí á ullmhú", "Comhaid á n-ionadú", "Glanadh agus atosú" },
        "Déanta", "Atosóidh ALVAVAN go huathoibríoch nuair a bheidh an nuashonrú críochnaithe.",
        "Rith sa chúlra", "Dún", "comhaid: {0} / {1}");
    private static readonly Strings Gd = new(
        "Ùrachadh ALVAVAN", "Persian Download Manager",
        "’Ga ùrachadh", "Dh’fhàillig an t-ùrachadh",
        new[] { "Luchdaich a-nuas is dearbhaich pacaid an ùrachaidh", "Ag ullachadh an stàlaicheir", "A’ cur fhaidhlichean ùra an àite nan seann fhaidhlichean", "A’ glanadh is ag ath-thòiseachadh" },
        "Deiseil", "Tòisichidh ALVAVAN a-rithist gu fèin-obrachail nuair a bhios e deiseil.",
        "Ruith sa chùlaibh", "Dùin", "Faidhlichean: {0} / {1}");
    private static readonly Strings Mt = new(
        "Aġġornament ta’ ALVAVAN", "Persian Download Manager",
        "Qed jaġġorna", "L-aġġornament falla",
        new[] { "Tniżżil u verifika tal-pakkett tal-aġġornament", "Tħejjija tal-installatur", "Sostituzzjoni tal-fajls", "Tindif u ftuħ mill-ġdid" },
        "Lest", "ALVAVAN jerġa’ jibda waħdu meta jitlesta l-aġġornament.",
        "Ħaddem fl-isfond", "Agħlaq", "Fajls: {0} / {1}");
    private static readonly Strings Lb = new(
        "ALVAVAN aktualiséieren", "Persian Download Manager",
        "Gëtt aktualiséiert", "D’Aktualiséierung ass feelgeschloen",
        new[] { "Aktualiséierungspak eroflueden an iwwerpréiwen", "Installatiounsprogramm virbereeden", "Fichieren ersetzen", "Opraumen an nei starten" },
        "Fäerdeg", "ALVAVAN start automatesch nei, soubal d’Aktualiséierung ofgeschloss ass.",
        "Am Hannergrond ausféieren", "Zoumaachen", "Fichieren: {0} / {1}");
    private static readonly Strings Tt = new(
        "ALVAVAN-ны яңарту", "Persian Download Manager",
        "Яңартыла", "Яңарту уңышсыз тәмамланды",
        new[] { "Яңарту пакетын йөкләү һәм тикшерү", "Урнаштыргычны әзерләү", "Файлларны алыштыру", "Чистарту һәм яңадан эшләтеп җибәрү" },
        "Әзер", "Яңарту тәмамлангач, ALVAVAN автоматик рәвештә яңадан эшли башлаячак.",
        "Фонда башкару", "Ябу", "Файллар: {0} / {1}");
    private static readonly Strings Ug = new(
        "ALVAVAN نى يېڭىلاش", "Persian Download Manager",
        "يېڭىلىنىۋاتىدۇ", "يېڭىلاش مەغلۇپ بولدى",
        new[] { "يېڭىلاش بوغچىسىنى چۈشۈرۈش ۋە تەكشۈرۈش", "ئورنىتىش پروگراممىسى تەييارلىنىۋاتىدۇ", "ھۆججەتلەر ئالماشتۇرۇلۇۋاتىدۇ", "تازىلاش ۋە قايتا قوزغىتىش" },
        "تاماملاندى", "يېڭىلاش تاماملانغاندا ALVAVAN ئاپتوماتىك قايتا قوزغىلىدۇ.",
        "ئارقا سۇپىدا ئىجرا قىلىش", "تاقاش", "ھۆججەتلەر: {0} / {1}");
    private static readonly Strings Mi = new(
        "Whakahōu ALVAVAN", "Persian Download Manager",
        "E whakahōu ana", "I rahua te whakahōunga",
        new[] { "Tikiake me te manatoko i te mōkihi whakahōu", "E whakarite ana i te pūtāuta", "E whakakapi ana i ngā kōnae", "Whakapaipai me te tīmata anō" },
        "Kua oti", "Ka tīmata aunoa anō a ALVAVAN ina oti.",
        "Whakahaere i te papamuri", "Kati", "{0} / {1} ngā kōnae");
    private static readonly Strings Am = new(
        "የPDM ዝማኔ", "Persian Download Manager",
        "በማዘመን ላይ", "ማዘመን አልተሳካም",
        new[] { "የዝማኔ ጥቅሉን ማውረድ እና ማረጋገጥ", "መጫኛውን ማዘጋጀት", "ፋይሎችን መተካት", "ማጽዳት እና ዳግም ማስጀመር" },
        "ተጠናቋል", "ዝማኔው ሲጠናቀቅ ALVAVAN በራስ-ሰር ዳግም ይጀምራል።",
        "ከጀርባ አስኪድ", "ዝጋ", "{0} / {1} ፋይሎች");
    private static readonly Strings Or = new(
        "ALVAVAN ଅଦ୍ୟତନ", "Persian Download Manager",
        "ଅଦ୍ୟତନ କରାଯାଉଛି", "ଅଦ୍ୟତନ ବିଫଳ ହେଲା",
        new[] { "ଅଦ୍ୟତନ ପ୍ୟାକେଜ୍ ଡାଉନଲୋଡ୍ ଓ ଯାଞ୍ଚ କରାଯାଉଛି", "ସ୍ଥାପକ ପ୍ରସ୍ତୁତ ହେଉଛି", "ଫାଇଲ୍ ବଦଳାଯାଉଛି", "ଅସ୍ଥାୟୀ ଫାଇଲ୍ ହଟାଇ ପୁଣି ଚାଲୁ କରାଯାଉଛି" },
        "ସରିଲା", "ଅଦ୍ୟତନ ସରିଲେ ALVAVAN ଆପେ ଆପେ ପୁଣି ଖୋଲିବ।",
        "ପୃଷ୍ଠଭୂମିରେ ଚଲାନ୍ତୁ", "ବନ୍ଦ କରନ୍ତୁ", "{0} / {1} ଫାଇଲ୍");
    private static readonly Strings As = new(
        "ALVAVAN আপডেট", "Persian Download Manager",
        "আপডেট কৰি থকা হৈছে", "আপডেট বিফল হ’ল",
        new[] { "আপডেট পেকেজ ডাউনলোড আৰু পৰীক্ষা কৰা হৈছে", "স্থাপন প্ৰগ্ৰাম সাজু কৰা হৈছে", "ফাইলবোৰ সলনি কৰা হৈছে", "অস্থায়ী ফাইল আঁতৰাই পুনৰ আৰম্ভ কৰা হৈছে" },
        "সম্পূৰ্ণ", "আপডেট শেষ হ’লে ALVAVAN নিজে পুনৰ আৰম্ভ হ’ব।",
        "পটভূমিত চলাওক", "বন্ধ কৰক", "{0} / {1}টা ফাইল");
    private static readonly Strings Km = new(
        "បច្ចុប្បន្នភាព ALVAVAN", "Persian Download Manager",
        "កំពុងធ្វើបច្ចុប្បន្នភាព", "ការធ្វើបច្ចុប្បន្នភាពបានបរាជ័យ",
        new[] { "កំពុងទាញយក និងផ្ទៀងផ្ទាត់កញ្ចប់បច្ចុប្បន្នភាព", "កំពុងរៀបចំកម្មវិធីដំឡើង", "កំពុងជំនួសឯកសារ", "សម្អាតឯកសារបណ្ដោះអាសន្ន និងចាប់ផ្ដើមឡើងវិញ" },
        "រួចរាល់", "ALVAVAN នឹងចាប់ផ្ដើមឡើងវិញដោយស្វ័យប្រវត្តិនៅពេលបញ្ចប់។",
        "ដំណើរការក្នុងផ្ទៃខាងក្រោយ", "បិទ", "ឯកសារ {0} / {1}");
    private static readonly Strings Lo = new(
        "ການອັບເດດ ALVAVAN", "Persian Download Manager",
        "ກຳລັງອັບເດດ", "ອັບເດດບໍ່ສຳເລັດ",
        new[] { "ດາວໂຫຼດ ແລະ ກວດສອບແພັກເກດອັບເດດ", "ກຽມຕົວຕິດຕັ້ງ", "ແທນທີ່ໄຟລ໌", "ລ້າງໄຟລ໌ຊົ່ວຄາວ ແລະ ເປີດແອັບໃໝ່" },
        "ສຳເລັດ", "ALVAVAN ຈະເປີດໃໝ່ອັດຕະໂນມັດເມື່ອອັບເດດສຳເລັດ.",
        "ເຮັດວຽກຢູ່ເບື້ອງຫຼັງ", "ປິດ", "{0} / {1} ໄຟລ໌");
    /// <summary>
    /// Kok is the last table; a table only takes effect once T has a branch comparing _lang with
    /// its code, otherwise lookups fall through to Fa.
    /// </summary>
    private static readonly Strings Kok = new(
        "ALVAVAN अद्ययावत", "Persian Download Manager",
        "अद्ययावत करप चालू आसा", "अद्ययावत करप अयशस्वी जालें",
        new[] { "अद्ययावत पॅकेज डावनलोड करून तपासचें", "स्थापन कार्यक्रम तयार करचो", "फायली बदलच्यो", "उरिल्लें साफ करून परतून सुरू करचें" },
        "पुराय", "काम पुराय जाल्या उपरांत ALVAVAN आपोआप परतून सुरू जातलें.",
        "फाटभूंयेर चालू दवरचें", "बंद करचें", "{0} / {1} फायली");

    /// <summary>
    /// _pct is the install fraction, kept in 0..1 by the clamp in RunAsync's progress callback and
    /// set to exactly 1 on success. The percent text, the file count and the bar width are all
    /// derived from it.
    /// </summary>
    private double _pct;
    /// <summary>
    /// _failed becomes true once, when the engine does not report success, and is never reset. It
    /// freezes the animation, clears the step marks, swaps the labels and the footer button's
    /// action, and stops the Opened handler from starting another run.
    /// </summary>
    private bool _failed;
    /// <summary>
    /// Readonly but assigned late in the constructor, after BuildRoot and ApplyLanguage; it is
    /// stopped when the window closes and when the install fails.
    /// </summary>
    private readonly DispatcherTimer _anim;
    /// <summary>
    /// Degrees of the ring's rotation, held in 0..359 by the modulo in AnimateTick.
    /// </summary>
    private double _ringAngle;
    /// <summary>
    /// Counts 0..17 in AnimateTick and decides which of the three pulse dots are bright.
    /// </summary>
    private int _dotPhase;
    /// <summary>
    /// Control fields marked null! are filled by BuildTitlebar and BuildBody during the
    /// constructor; ApplyLanguage and the render methods dereference them, so none of those may run
    /// before BuildRoot.
    /// </summary>
    private TextBlock _title = null!;
    private TextBlock _appName = null!;
    private TextBlock _updatingLabel = null!;
    private TextBlock _pctText = null!;
    private TextBlock _verText = null!;
    private TextBlock _fileText = null!;
    private TextBlock _countText = null!;
    private TextBlock _noteText = null!;
    private Button _bgButton = null!;
    private Button _langButton = null!;
    private Border _barFill = null!;
    private Grid _barTrack = null!;
    /// <summary>
    /// Declared nullable but set in BuildBody before the timer starts, which is why AnimateTick
    /// uses the null-forgiving operator on it.
    /// </summary>
    private Path? _ring;
    private StackPanel _stepsPanel = null!;
    /// <summary>
    /// Holds the AlvavanFont resource when the lookup succeeds; ApplyLanguage uses it for Persian
    /// digits and falls back to Mono while it is null.
    /// </summary>
    private FontFamily? _appFont;
    /// <summary>
    /// The constructor replaces this default with a normalised code, and the language button
    /// advances it through UpdateLanguage.Next; T and the render methods read it on every call.
    /// </summary>
    private string _lang = "fa";
    /// <summary>
    /// _stage indexes Steps: rows before it count as done and the row equal to it is current. It
    /// starts at 1, so the first step already shows done when the window opens. RunAsync only moves
    /// it forward, to 2, 3 and 4, and 4 marks all four rows done.
    /// </summary>
    private int _stage = 1;

    /// <summary>
    /// T compares _lang with ordinal, case-sensitive string equality down a fixed chain; the first
    /// match wins, and anything unmatched, such as "EN" instead of "en", returns Fa. Nothing is
    /// cached, so each access reflects the latest language switch.
    /// </summary>
    private Strings T => (_lang == "en" ? En : _lang == "ar" ? Ar : _lang == "de" ? De : _lang == "tr" ? Tr : _lang == "fr" ? Fr
        : _lang == "es-ES" ? EsEs : _lang == "es-MX" ? EsMx : _lang == "pt-PT" ? PtPt : _lang == "pt-BR" ? PtBr
        : _lang == "ca" ? Ca : _lang == "ca-ES-valencia" ? CaEsValencia : _lang == "gl" ? Gl : _lang == "it" ? It
        : _lang == "ja" ? Ja : _lang == "ko" ? Ko : _lang == "zh-Hans" ? ZhHans : _lang == "zh-Hant" ? ZhHant : _lang == "ru" ? Ru
        : _lang == "uk" ? Uk : _lang == "nl" ? Nl : _lang == "sv" ? Sv : _lang == "da" ? Da : _lang == "nb" ? Nb
        : _lang == "nn" ? Nn : _lang == "pl" ? Pl : _lang == "fi" ? Fi : _lang == "cs" ? Cs : _lang == "sk" ? Sk
        : _lang == "ro" ? Ro : _lang == "hu" ? Hu : _lang == "el" ? El : _lang == "vi" ? Vi : _lang == "id" ? Id
        : _lang == "hr" ? Hr : _lang == "et" ? Et : _lang == "lt" ? Lt : _lang == "lv" ? Lv : _lang == "sl" ? Sl
        : _lang == "bg" ? Bg : _lang == "sr-Cyrl" ? SrCyrl : _lang == "sr-Latn" ? SrLatn : _lang == "bs" ? Bs : _lang == "ms" ? Ms
        : _lang == "af" ? Af : _lang == "he" ? He : _lang == "mk" ? Mk : _lang == "is" ? Is : _lang == "hy" ? Hy
        : _lang == "be" ? Be : _lang == "th" ? Th : _lang == "sq" ? Sq : _lang == "az" ? Az : _lang == "fil" ? Fil
        : _lang == "hi" ? Hi : _lang == "eu" ? Eu : _lang == "ta" ? Ta : _lang == "bn" ? Bn : _lang == "uz" ? Uz
        : _lang == "ur" ? Ur : _lang == "mr" ? Mr : _lang == "te" ? Te : _lang == "gu" ? Gu : _lang == "ne" ? Ne
        : _lang == "pa" ? Pa : _lang == "kk" ? Kk : _lang == "ka" ? Ka : _lang == "ml" ? Ml : _lang == "kn" ? Kn
        : _lang == "cy" ? Cy : _lang == "ga" ? Ga : _lang == "gd" ? Gd : _lang == "mt" ? Mt : _lang == "lb" ? Lb
        : _lang == "tt" ? Tt : _lang == "ug" ? Ug : _lang == "mi" ? Mi : _lang == "am" ? Am : _lang == "or" ? Or
        : _lang == "as" ? As : _lang == "km" ? Km : _lang == "lo" ? Lo : _lang == "kok" ? Kok
        : Fa);

    /// <summary>
    /// Defaults to true; being init-only, it can only be set in an object initializer, which runs
    /// after the constructor and before the window can be shown and raise Opened.
    /// </summary>
    public bool RunOnOpen { get; init; } = true;

    /// <summary>
    /// Takes the language from UpdateLanguage.Current() and otherwise behaves like the constructor
    /// below.
    /// </summary>
    public SilentUpdateWindow()
        : this(UpdateLanguage.Current())
    {
    }

    /// <summary>
    /// Builds the whole window for the given language code; the install itself starts only later,
    /// from the Opened event.
    /// </summary>
    public SilentUpdateWindow(string language)
    {
        // Normalize may return null, and "fa" is used then; this has to precede the Title
        // assignment below, because T reads _lang.
        _lang = UpdateLanguage.Normalize(language) ?? "fa";
        // Fixed width, with the height taken from the content and no resizing, so longer
        // translations make the window taller rather than wider.
        Width = 520;
        SizeToContent = SizeToContent.Height;
        CanResize = false;
        // Always in front of the still-open app.
        Topmost = true;
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        // With no system title bar or frame, BuildTitlebar supplies its own buttons and drag area,
        // and the transparent background with the transparency hint lets the rounded corners of
        // the card from BuildRoot show.
        WindowDecorations = WindowDecorations.None;
        Background = Brushes.Transparent;
        TransparencyLevelHint = new[] { WindowTransparencyLevel.Transparent };
        Title = T.Win;
        // The custom UI font that App registers.
        if (this.TryFindResource("AlvavanFont", out var appFont) && appFont is FontFamily ff)
        {
            // Setting the font on the window lets child text inherit it, except text blocks given
            // Mono explicitly; the copy in _appFont is what ApplyLanguage swaps in for Persian
            // digits.
            FontFamily = ff;
            _appFont = ff;
        }

        // Read before BuildRoot and ApplyLanguage because ApplyLanguage writes it into the version
        // line; off Windows there is no registry lookup and only the current version is shown.
        _previousVersion = OperatingSystem.IsWindows() ? ReadInstalledVersion() : null;

        // BuildRoot has to come first, since ApplyLanguage writes into the controls it creates.
        Content = BuildRoot();
        ApplyLanguage();

        // One timer animates the ring rotation and the pulse-dot row; it is
        // started in the constructor so the window always shows motion, even
        // before the async install starts.
        _anim = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(80) };
        // DispatcherTimer raises Tick on the UI dispatcher, so AnimateTick can change control
        // properties directly.
        _anim.Tick += (_, _) => AnimateTick();
        _anim.Start();

        // RunOnOpen set to false lets the window be shown without starting an install. The task is
        // discarded, so RunAsync reports its own failures through the UI. Opened is raised again
        // when a failure shows the hidden window, which must not start another run.
        Opened += (_, _) => { if (RunOnOpen && !_failed) _ = RunAsync(); };
        // Stopping the timer on close keeps AnimateTick from running against a window that is
        // gone.
        Closed += (_, _) => _anim.Stop();
    }

    /// <summary>
    /// Reads the DisplayVersion string of the program's uninstall entry under HKEY_CURRENT_USER. It
    /// returns null when the key is missing, when the value is absent or not a string, or when any
    /// registry call throws, because the catch swallows every exception. The attribute marks it
    /// Windows-only, matching the OperatingSystem.IsWindows check at its caller.
    /// </summary>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private static string? ReadInstalledVersion()
    {
        try
        {
            using var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                @"Software\Microsoft\Windows\CurrentVersion\Uninstall\{D4A7C0E1-52B8-4F3A-9E67-1B2C3D4E5F60}_is1");
            // The as cast turns a value of another registry type into null instead of throwing.
            return key?.GetValue("DisplayVersion") as string;
        }
        catch { return null; }
    }

    /// <summary>
    /// Ends the whole app with the given exit code under the classic desktop lifetime; under any
    /// other lifetime it only closes this window and the code goes nowhere. Callers pass 1 after a
    /// failure and 0 otherwise.
    /// </summary>
    private void Shutdown(int code)
    {
        if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime lifetime)
            lifetime.Shutdown(code);
        else
            Close();
    }

    // ------------------------------------------------------------------------
    // chrome + content
    // ------------------------------------------------------------------------
    private readonly string? _previousVersion;

    /// <summary>
    /// Wraps the titlebar and body in one card with 12 px rounded corners; ClipToBounds keeps the
    /// titlebar's tinted background inside those corners.
    /// </summary>
    private Control BuildRoot()
    {
        var card = new Border
        {
            Background = new SolidColorBrush(BackgroundColor),
            BorderBrush = new SolidColorBrush(Color.Parse("#14FFFFFF")),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(12),
            ClipToBounds = true
        };

        var stack = new StackPanel();
        stack.Children.Add(BuildTitlebar());
        stack.Children.Add(BuildBody());
        card.Child = stack;
        return card;
    }

    /// <summary>
    /// Builds the 40 px title bar: logo and title docked on one side, language, minimize and close
    /// buttons on the other, a transparent drag surface filling the middle, and a one-pixel
    /// separator underneath.
    /// </summary>
    private Control BuildTitlebar()
    {
        _title = new TextBlock
        {
            Text = T.Win,
            FontSize = 12,
            FontWeight = FontWeight.SemiBold,
            Foreground = new SolidColorBrush(TextC),
            VerticalAlignment = VerticalAlignment.Center
        };

        // Each logo opens the embedded asset into its own Bitmap, here and again in BuildBody.
        var logo = new Border
        {
            Width = 18, Height = 18, CornerRadius = new CornerRadius(5), ClipToBounds = true,
            VerticalAlignment = VerticalAlignment.Center,
            Child = new Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri("avares://ALVAVAN-Setup/Assets/alvavan-logo.png")))
            }
        };

        // The "FA" label is only the starting content; ApplyLanguage replaces it with the
        // upper-cased current code, for example "PT-BR" for pt-BR.
        _langButton = TitlebarButton("FA", 34);
        _langButton.FontWeight = FontWeight.Bold;
        _langButton.FontSize = 11;
        _langButton.Foreground = new SolidColorBrush(MutedC);
        // UpdateLanguage.Next decides the cycle order; ApplyLanguage then redraws all text, flow
        // direction and steps from the current state, leaving progress and the running install
        // untouched.
        _langButton.Click += (_, _) => { _lang = UpdateLanguage.Next(_lang); ApplyLanguage(); };
        var minimize = TitlebarButton("—", 40);
        minimize.Click += (_, _) => WindowState = WindowState.Minimized;
        var close = TitlebarButton("✕", 40);
        // The exit code follows _failed, so closing while the install is still running reports 0
        // and closing after a failure reports 1.
        close.Click += (_, _) => Shutdown(_failed ? 1 : 0);

        // Kept left-to-right so the three buttons stay in the same order when the window flows
        // right-to-left.
        var controls = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            FlowDirection = FlowDirection.LeftToRight,
            Children = { _langButton, minimize, close }
        };
        // Brand is docked left and the buttons right; the drag border is added last, so the
        // DockPanel gives it the remaining middle width as its filling last child.
        DockPanel.SetDock(controls, Dock.Right);

        var brand = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 9,
            Margin = new Thickness(13, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Children = { logo, _title }
        };
        DockPanel.SetDock(brand, Dock.Left);

        var drag = new Border { Background = Brushes.Transparent };
        // Only a left-button press starts BeginMoveDrag, which hands the window move to the OS;
        // the buttons lie outside this border, so their clicks are unaffected.
        drag.PointerPressed += (_, e) =>
        {
            if (e.GetCurrentPoint(this).Properties.IsLeftButtonPressed) BeginMoveDrag(e);
        };

        var dock = new DockPanel { Height = 40, Background = new SolidColorBrush(Color.Parse("#08FFFFFF")) };
        dock.Children.Add(brand);
        dock.Children.Add(controls);
        dock.Children.Add(drag);

        var sep = new Border { Height = 1, Background = new SolidColorBrush(Color.Parse("#0FFFFFFF")) };
        var panel = new StackPanel();
        panel.Children.Add(dock);
        panel.Children.Add(sep);
        return panel;
    }

    /// <summary>
    /// Shared look of the three title bar buttons: transparent, borderless and square, with the
    /// dock's 40 px height so the whole bar height is clickable. Callers change weight, size or
    /// colour afterwards.
    /// </summary>
    private static Button TitlebarButton(string glyph, double width) => new()
    {
        Content = glyph,
        Width = width,
        Height = 40,
        FontSize = 11,
        Background = Brushes.Transparent,
        BorderThickness = new Thickness(0),
        Foreground = new SolidColorBrush(Text2),
        CornerRadius = new CornerRadius(0),
        HorizontalContentAlignment = HorizontalAlignment.Center,
        VerticalContentAlignment = VerticalAlignment.Center
    };

    // ------------------------------------------------------------------------
    // body: rotating ring, progress, step checklist, background button
    // ------------------------------------------------------------------------
    private readonly Ellipse[] _dots = new Ellipse[3];

    /// <summary>
    /// Builds the body top to bottom: header row with ring, status and percent, progress bar, file
    /// row, step list and footer. Controls that change later are stored in fields and mostly
    /// created without text, because ApplyLanguage fills it in right after BuildRoot.
    /// </summary>
    private Control BuildBody()
    {
        // The rotating ring + the pulse-dot row are independent: the ring
        // spins around the logo, the dots sit beside the status label and pulse in turn.
        _ring = new Path
        {
            Width = 44, Height = 44,
            Stretch = Stretch.None,
            Stroke = new SolidColorBrush(AccentC),
            StrokeThickness = 2,
            StrokeLineCap = PenLineCap.Round,
            Data = Geometry.Parse("M 22,1 A 21,21 0 0 1 41.5,14.8"),
            RenderTransformOrigin = RelativePoint.Center
        };
        var logo = new Border
        {
            Width = 30, Height = 30, CornerRadius = new CornerRadius(8), ClipToBounds = true,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Child = new Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri("avares://ALVAVAN-Setup/Assets/alvavan-logo.png")))
            }
        };
        // The ring is an open arc of a radius-21 circle around the centre of its 44 px box;
        // Stretch None keeps those coordinates, and the centred transform origin lets
        // AnimateTick's RotateTransform spin it in place around the logo stacked above it in this
        // panel.
        var ringStack = new Panel { Width = 44, Height = 44 };
        ringStack.Children.Add(_ring);
        ringStack.Children.Add(logo);

        // ApplyLanguage sets this to T.App and sets the label below to either the Updating or the
        // Failed text.
        _appName = new TextBlock
        {
            FontSize = 14,
            FontWeight = FontWeight.Bold,
            Foreground = new SolidColorBrush(TextC)
        };
        _updatingLabel = new TextBlock { FontSize = 12, Foreground = new SolidColorBrush(Text2), VerticalAlignment = VerticalAlignment.Center };

        var dotRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 3, VerticalAlignment = VerticalAlignment.Center };
        // Exactly three dots, matching the _dots array and the loop in AnimateTick; their starting
        // opacity of 0.25 equals the dim level AnimateTick uses.
        for (var i = 0; i < 3; i++)
        {
            _dots[i] = new Ellipse { Width = 3.5, Height = 3.5, Fill = new SolidColorBrush(AccentC), Opacity = 0.25 };
            dotRow.Children.Add(_dots[i]);
        }

        var statusStack = new StackPanel { Spacing = 3, VerticalAlignment = VerticalAlignment.Center };
        statusStack.Children.Add(_appName);
        statusStack.Children.Add(new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 7,
            Children = { _updatingLabel, dotRow }
        });

        // Created with Mono, but ApplyLanguage may switch it to the app font for Persian digits.
        _pctText = new TextBlock
        {
            FontSize = 22,
            FontWeight = FontWeight.Bold,
            FontFamily = Mono,
            Foreground = new SolidColorBrush(TextC),
            HorizontalAlignment = HorizontalAlignment.Right
        };
        // Left-to-right even in right-to-left layouts, so a line such as "v2.3.0 → v2.4.1" keeps
        // the old version first.
        _verText = new TextBlock
        {
            FontSize = 10.5,
            FontFamily = Mono,
            Foreground = new SolidColorBrush(MutedC),
            Margin = new Thickness(0, 3, 0, 0),
            HorizontalAlignment = HorizontalAlignment.Right,
            FlowDirection = FlowDirection.LeftToRight
        };
        var pctStack = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
        pctStack.Children.Add(_pctText);
        pctStack.Children.Add(_verText);

        // Ring docked left and percent right; the status border, added last, fills the width
        // between them.
        var brand = new DockPanel { Margin = new Thickness(0, 0, 0, 20) };
        DockPanel.SetDock(ringStack, Dock.Left);
        DockPanel.SetDock(pctStack, Dock.Right);
        brand.Children.Add(ringStack);
        brand.Children.Add(pctStack);
        brand.Children.Add(new Border { Child = statusStack, Margin = new Thickness(13, 0) });

        // progress bar
        _barFill = new Border
        {
            Background = new SolidColorBrush(BarC),
            CornerRadius = new CornerRadius(5),
            VerticalAlignment = VerticalAlignment.Stretch,
            HorizontalAlignment = HorizontalAlignment.Left,
            Width = 0
        };
        // The fill shares this Grid cell with the track, is left-aligned and starts at zero width;
        // only RunAsync changes its Width.
        _barTrack = new Grid { Height = 8, Margin = new Thickness(0, 0, 0, 9) };
        _barTrack.Children.Add(new Border { Background = new SolidColorBrush(Color.Parse("#14FFFFFF")), CornerRadius = new CornerRadius(5) });
        _barTrack.Children.Add(_barFill);

        // File paths stay left-to-right and are trimmed with an ellipsis, so a long path shortens
        // instead of pushing the count out of the row.
        _fileText = new TextBlock
        {
            FontSize = 11,
            FontFamily = Mono,
            Foreground = new SolidColorBrush(Text2),
            TextTrimming = TextTrimming.CharacterEllipsis,
            FlowDirection = FlowDirection.LeftToRight,
            VerticalAlignment = VerticalAlignment.Center
        };
        _countText = new TextBlock
        {
            FontSize = 11,
            FontFamily = Mono,
            Foreground = new SolidColorBrush(MutedC),
            VerticalAlignment = VerticalAlignment.Center
        };
        // The count is docked right and added first; the file name, added last, takes the
        // remaining width.
        var fileRow = new DockPanel { Margin = new Thickness(0, 0, 0, 18) };
        DockPanel.SetDock(_countText, Dock.Right);
        fileRow.Children.Add(_countText);
        fileRow.Children.Add(_fileText);

        // step checklist
        _stepsPanel = new StackPanel();
        // _stepsPanel stays empty until ApplyLanguage calls RenderSteps.
        var stepsBox = new Border
        {
            BorderBrush = new SolidColorBrush(Color.Parse("#0FFFFFFF")),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(10),
            ClipToBounds = true,
            Background = new SolidColorBrush(Color.Parse("#05FFFFFF")),
            Child = _stepsPanel
        };

        // The note wraps, so a long translated note adds height, which SizeToContent.Height
        // allows.
        _noteText = new TextBlock
        {
            FontSize = 11,
            Foreground = new SolidColorBrush(MutedC),
            VerticalAlignment = VerticalAlignment.Center,
            TextWrapping = TextWrapping.Wrap
        };
        // Its text comes from ApplyLanguage: the background text while running, the close text
        // after a failure.
        _bgButton = new Button
        {
            Height = 34,
            Padding = new Thickness(18, 0),
            Background = Brushes.Transparent,
            BorderBrush = new SolidColorBrush(Color.Parse("#17FFFFFF")),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(9),
            FontSize = 12,
            FontWeight = FontWeight.SemiBold,
            Foreground = new SolidColorBrush(Text2),
            VerticalContentAlignment = VerticalAlignment.Center
        };
        _bgButton.Click += (_, _) =>
        {
            // After a failure this ends the app with code 1; otherwise it only hides the window
            // and the install keeps going, since RunAsync does not depend on visibility. RunAsync
            // shows the window again on failure and shuts down on success whether it is visible or
            // not.
            if (_failed) Shutdown(1);
            else Hide();
        };

        // Button docked right, note filling the width to its left.
        var footer = new DockPanel { Margin = new Thickness(0, 16, 0, 0) };
        DockPanel.SetDock(_bgButton, Dock.Right);
        footer.Children.Add(_bgButton);
        footer.Children.Add(_noteText);

        var body = new StackPanel { Margin = new Thickness(24, 22, 24, 24) };
        body.Children.Add(brand);
        body.Children.Add(_barTrack);
        body.Children.Add(fileRow);
        body.Children.Add(stepsBox);
        body.Children.Add(footer);
        return body;
    }

    /// <summary>
    /// Rewrites everything that depends on _lang or _failed and is called from the constructor, the
    /// language button and the failure path of RunAsync. It sets flow direction, fonts, labels and
    /// the version line, then re-renders percent, file row and steps from the stored state, so a
    /// switch during the install keeps the shown progress.
    /// </summary>
    private void ApplyLanguage()
    {
        FlowDirection = UpdateLanguage.IsRtl(_lang) ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        _langButton.Content = _lang.ToUpperInvariant();
        // Persian digits use the app font only when it was found; in every other case the percent
        // and count use Mono.
        var numericFont = UpdateLanguage.UsesPersianDigits(_lang) && _appFont is not null ? _appFont : Mono;
        _pctText.FontFamily = numericFont;
        _countText.FontFamily = numericFont;
        _title.Text = T.Win;
        Title = T.Win;
        _appName.Text = T.App;
        // Deriving these three from _failed on every call keeps the failure view in place across
        // later language switches; the note is cleared in that state.
        _updatingLabel.Text = _failed ? T.Failed : T.Updating;
        _noteText.Text = _failed ? "" : T.Note;
        _bgButton.Content = _failed ? T.Close : T.Background;
        var current = $"v{typeof(SilentUpdateWindow).Assembly.GetName().Version?.ToString(3)}";
        // With a registered previous version the line reads like v2.3.0 → v2.4.1; the registry
        // string is shown as read, without reformatting.
        _verText.Text = !string.IsNullOrEmpty(_previousVersion) ? $"v{_previousVersion} → {current}" : current;
        RenderPct();
        RenderFileRow();
        RenderSteps();
    }

    private void RenderPct()
    {
        // Rounds to a whole percent with Math.Round's default round-half-to-even, so 0.456 gives
        // 46 and 0.125 gives 12, not 13.
        var percent = (int)Math.Round(_pct * 100);
        // Languages with Persian digits get converted digits followed by the Arabic percent sign;
        // all others get ASCII digits and %.
        _pctText.Text = UpdateLanguage.UsesPersianDigits(_lang) ? FaDigits(percent.ToString()) + "٪" : percent + "%";
    }


    private void RenderFileRow()
    {
        // LastInstalledFile is read on each render, so the name only changes when progress is
        // reported or the language switches; null shows an empty name.
        _fileText.Text = EngineRunner.LastInstalledFile ?? "";
        // The file count is derived from progress against the engine's fixed total of 223 files,
        // not counted from the engine. Example: _pct 0.5 gives round(111.5) = 112 of 223. Round
        // uses banker's rounding, so exact .5 values go to the even neighbour.
        var done = ((int)Math.Round(_pct * EngineRunner.PayloadFileCount)).ToString();
        var total = EngineRunner.PayloadFileCount.ToString();
        // Digits are converted before formatting, so only the two numbers change and the
        // translated text around them is left as it is.
        if (UpdateLanguage.UsesPersianDigits(_lang))
        {
            done = FaDigits(done);
            total = FaDigits(total);
        }
        // The translated format places done and total by placeholder index, so each language
        // decides their order and wording.
        _countText.Text = string.Format(T.FileCountFormat, done, total);
    }

    private void RenderSteps()
    {
        // Re-render is only triggered on stage change and on language switch,
        // so rebuilding the panel each time doesn't mean per-frame allocation.
        _stepsPanel.Children.Clear();
        // Row i is done when i < _stage and current when i == _stage, both only while not failed.
        // With _stage 2, rows 0 and 1 are done and row 2 is current; with 4, all four rows are
        // done and none is current; after a failure every row shows the plain pending ring.
        for (var i = 0; i < T.Steps.Length; i++)
        {
            var isDone = !_failed && i < _stage;
            var isCurrent = !_failed && i == _stage;

            // Check circle: green+white check (done) / accent-filled dot
            // (current) / plain ring (pending).
            var check = new Border
            {
                Width = 16, Height = 16, CornerRadius = new CornerRadius(8),
                Background = isDone ? new SolidColorBrush(GreenC) : Brushes.Transparent,
                BorderThickness = new Thickness(1.5),
                BorderBrush = new SolidColorBrush(isDone ? GreenC : isCurrent ? BarC : Color.Parse("#24FFFFFF")),
                VerticalAlignment = VerticalAlignment.Center,
                Child = isDone
                    ? new Path
                    {
                        Stroke = Brushes.White,
                        StrokeThickness = 2.4,
                        StrokeLineCap = PenLineCap.Round,
                        StrokeJoin = PenLineJoin.Round,
                        Data = Geometry.Parse("M5,12 L10,17 L19,7"),
                        Width = 8, Height = 8, Stretch = Stretch.Uniform,
                        FlowDirection = FlowDirection.LeftToRight
                    }
                    : isCurrent
                        ? new Ellipse { Width = 5, Height = 5, Fill = new SolidColorBrush(AccentC), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }
                        : null
            };
            // The tick in a done circle keeps its own left-to-right flow, so it is not mirrored in
            // right-to-left layouts. The label is semibold in the primary colour when current,
            // secondary for done rows and muted for pending ones.
            var label = new TextBlock
            {
                Text = T.Steps[i],
                FontSize = 12,
                FontWeight = isCurrent ? FontWeight.SemiBold : FontWeight.Medium,
                Foreground = new SolidColorBrush(isDone ? Text2 : isCurrent ? TextC : MutedC),
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0)
            };
            // The check is docked left and the optional Ok text right before the label is added,
            // because the DockPanel's last child takes the space left between them.
            var row = new DockPanel { Margin = new Thickness(13, 9) };
            DockPanel.SetDock(check, Dock.Left);
            row.Children.Add(check);
            if (isDone)
            {
                var ok = new TextBlock
                {
                    Text = T.Ok,
                    FontSize = 10.5,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = new SolidColorBrush(GreenTxt),
                    VerticalAlignment = VerticalAlignment.Center
                };
                DockPanel.SetDock(ok, Dock.Right);
                row.Children.Add(ok);
            }
            row.Children.Add(label);
            _stepsPanel.Children.Add(row);

            // Separators go only between rows, so four steps give three lines.
            if (i < T.Steps.Length - 1)
                _stepsPanel.Children.Add(new Border { Height = 1, Background = new SolidColorBrush(Color.Parse("#0AFFFFFF")) });
        }
    }


    // ------------------------------------------------------------------------
    // animation + async work
    // ------------------------------------------------------------------------
    private void AnimateTick()
    {
        // After a failure the ring and dots stay frozen where they were.
        if (_failed)
            return;
        // 14 degrees per 80 ms tick is 175 degrees a second, a full turn about every 2.06 seconds;
        // a new RotateTransform replaces the old one each tick.
        _ringAngle = (_ringAngle + 14) % 360;
        _ring!.RenderTransform = new RotateTransform(_ringAngle);
        // At 80 ms a tick, one lap of the dot pulse takes 1.44 seconds.
        _dotPhase = (_dotPhase + 1) % 18; // 18-tick lap
        for (var i = 0; i < 3; i++)
        {
            // Each dot lags the one before by three ticks; adding 18 keeps the left operand of %
            // non-negative, since C# % keeps the sign of the dividend. Example: phase 4 gives 4, 1
            // and 16, so dots 0 and 1 are bright and dot 2 is dim.
            var v = (_dotPhase - i * 3 + 18) % 18;
            // A dot is bright for five of the 18 ticks, so neighbours overlap for two ticks, and
            // all three are dim from phase 11 to 17.
            _dots[i].Opacity = v < 5 ? 1.0 : 0.25;
        }
    }

    // Maps latin digits to Persian digits.
    private static string FaDigits(string latin)
    {
        // Index i of this constant holds the Persian form of digit i.
        const string faDigits = "۰۱۲۳۴۵۶۷۸۹";
        var chars = latin.ToCharArray();
        // Each ASCII digit is replaced through its offset from '0'; any other character, such as a
        // separator or minus sign, is copied unchanged, and an empty string comes back empty.
        for (var i = 0; i < chars.Length; i++)
            if (chars[i] is >= '0' and <= '9')
                chars[i] = faDigits[chars[i] - '0'];
        return new string(chars);
    }

    /// <summary>
    /// Runs the install once and drives the UI from it. The Opened handler starts it without
    /// awaiting, on the UI thread, and after each await execution continues on the UI thread
    /// through Avalonia's dispatcher context, which is why the code below sets controls directly.
    /// </summary>
    private async Task RunAsync()
    {
        // Target directory: --dir, else the registered install location,
        // else the default install path.
        var dir = Cli.ValueOf("--dir")
                  ?? (OperatingSystem.IsWindows() ? Program.InstalledLocation() : null)
                  ?? SetupViewModel.DefaultInstallPath();
        // Progress<T> invokes the lambda through the context captured when it is constructed, and
        // Post keeps the control updates on the UI thread in any case. Reports are clamped, so
        // 1.03 draws as 100% and -0.1 as 0%.
        var progress = new Progress<double>(p => Dispatcher.UIThread.Post(() =>
        {
            _pct = Math.Clamp(p, 0, 1);
            // Extract only runs after a prior download stage, so the moment
            // its progress ticks above zero we're past both of them.
            if (_stage < 2 && _pct > 0.02)
            {
                // Example: a first report of 0.01 keeps stage 1, a report of 0.03 moves to stage 2
                // and rebuilds the steps once; later reports skip this block because _stage is no
                // longer below 2.
                _stage = 2;
                RenderSteps();
            }
            // The fill width is recomputed from the track's laid-out width on each report, for
            // example a 400 px track at _pct 0.3 gives a 120 px fill.
            _barFill.Width = _barTrack.Bounds.Width * _pct;
            RenderPct();
            RenderFileRow();
        }));

        // Without a registered install location this is a fresh install and the desktop and
        // startup options are turned on; otherwise null keeps the earlier choices.
        bool? desktopAndStartup = !OperatingSystem.IsWindows() || Program.InstalledLocation() == null ? true : null;
        // Only an engine success counts; any other result takes the failure path.
        var ok = await EngineRunner.InstallAsync(dir, desktopAndStartup, desktopAndStartup, _lang, progress) == EngineResult.Success;
        // The same desktopAndStartup value is passed for both option parameters, and _lang is
        // passed as it stands when the call starts; a later switch in the window does not change
        // that argument.
        if (ok)
        {
            // On success the view jumps to 100% and stage 3, showing the first three steps done
            // and cleanup current for 1.2 seconds, then stage 4 shows all four done for 400 ms
            // before launching.
            _pct = 1;
            _stage = 3;
            _barFill.Width = _barTrack.Bounds.Width;
            RenderPct();
            RenderFileRow();
            RenderSteps();
            await Task.Delay(TimeSpan.FromSeconds(1.2));
            _stage = 4;
            RenderSteps();
            await Task.Delay(TimeSpan.FromMilliseconds(400));

            // --no-launch skips starting the installed UI from the install directory; either way
            // the app then exits with code 0.
            if (!Cli.Has("--no-launch"))
                Program.TryLaunchInstalledUi(dir);
            Shutdown(0);
            return;
        }
        // Failed: stop the ring, switch the chrome to the failed state, and
        // show the window again if it was sent to the background.
        _failed = true;
        // _failed was set before Show below because Show raises Opened again, and the
        // constructor's handler checks _failed so that no second run starts. Stopping the timer
        // freezes the ring and dots.
        _anim.Stop();
        // Only needed when the background button hid the window; a visible window stays as it is.
        if (!IsVisible)
            Show();
        // Switches the label to the failed text, clears the note, turns the footer button into
        // Close and redraws the steps without done or current marks; the last percent, count and
        // bar width stay as they were.
        ApplyLanguage();
    }
}
