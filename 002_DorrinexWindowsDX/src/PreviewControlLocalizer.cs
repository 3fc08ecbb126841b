/*
 * Supplies German captions for the DevExpress print preview by overriding the preview localizer's
 * single string lookup. GetLocalizedString casts the requested PreviewStringId to int and switches
 * on that number. Most listed ids return a fixed German literal, and several groups return the
 * base localizer's text followed by the id in parentheses. Every id not listed falls through to
 * the base text unchanged. No state is kept, so each lookup depends only on the id passed in.
 */
using DevExpress.XtraPrinting.Localization;


namespace Dorrinex.Windows.DX
{
    /// <summary>
    /// Subclass of the DevExpress PreviewLocalizer that declares no fields or constructor, so all
    /// of its behavior lives in the one override below.
    /// </summary>
    public class PreviewControlLocalizer : PreviewLocalizer
    {
        /// <summary>
        /// Maps an id to display text in one of three ways: a German literal, the base text tagged
        /// with the id, or the base text alone. Ids stacked on one label return identical text,
        /// e.g. 17 and 18 both give "Vergrößern".
        /// </summary>
        public override string GetLocalizedString(PreviewStringId id)
        {
            // The switch keys on the enum's underlying integer, not its member names, so each case
            // binds to whichever PreviewStringId member has that value in the referenced library;
            // a different numbering there would attach these texts to other ids. Ids missing from
            // every label, such as 72, 89 or 90, reach the default.
            switch ((int)id)
            {
                // Ids 1 to 6 each get their own text. Stacked labels with no statements between
                // them are the only fall-through C# allows, which is how the pairs further down
                // share one return.
                case 1:
                    return "Abbrechen";
                case 2:
                    return "OK";
                case 3:
                    return "Hilfe";
                case 4:
                    return "Verwenden";
                case 5:
                    return "PDF Vorschau";
                case 6:
                    return "Vorschau";
                case 7:
                case 8:
                    // From 7 to 38, each odd id and the even id after it share one caption.
                    return "Anpassen";
                case 9:
                case 10:
                    return "Druck";
                case 11:
                case 12:
                    return "Direktdruck";
                case 13:
                case 14:
                    return "Seite einrichten";
                case 15:
                case 16:
                    return "Lupe";
                case 17:
                case 18:
                    return "Vergrößern";
                case 19:
                case 20:
                    return "Verkleinern";
                case 21:
                case 22:
                    return "Größe";
                case 23:
                case 24:
                    return "Suchen";
                case 25:
                case 26:
                    return "Erste Seite";
                case 27:
                case 28:
                    return "Vorige Seite";
                case 29:
                case 30:
                    return "Nächste Seite";
                case 31:
                case 32:
                    return "Letzte Seite";
                case 33:
                case 34:
                    return "Mehrere Seiten";
                case 35:
                case 36:
                    return "Hintergrund";
                case 37:
                case 38:
                    return "Beenden";
                case 39:
                case 40:
                    // Keeps the base text for 39 and 40 and appends the id in parentheses with no
                    // space between. Interpolating an enum calls its ToString, which gives the
                    // member name for a defined value and the bare number otherwise, so the result
                    // is the base text followed directly by that name in brackets.
                    return $"{base.GetLocalizedString(id)}({id})";
                case 41:
                case 42:
                    return "Navigation";
                case 43:
                case 44:
                    return "Export";
                case 45:
                case 46:
                    return "Senden";
                case 47:
                case 48:
                case 51:
                    // Same tagged form for 47, 48 and 51; 49 and 50 appear in no label and get the
                    // plain base text through the default.
                    return $"{base.GetLocalizedString(id)}({id})";
                case 52:
                case 53:
                    // 52 and 53 share this literal, as do 209, 210 and 265 further down.
                    return "Wasserzeichen";
                case 54:
                    return "Größe";
                case 55:
                    return "Öffnen";
                case 56:
                    return "Speichern";
                case 57:
                case 58:
                    return "PDF Dokument";
                case 59:
                    return "Seitenanordnung";
                case 60:
                    // Id 60 alone is tagged here, between the literals for 59 and 61.
                    return $"{base.GetLocalizedString(id)}({id})";
                case 61:
                    return "Text Dokument";
                case 62:
                    return "Grafik";
                case 63:
                case 64:
                    return "CSV Dokument";
                case 65:
                case 66:
                    return "MHT Dokument";
                case 67:
                    return "Excel Dokument";
                case 68:
                    return "Excel Document";
                case 69:
                    return "Excel Dokument";
                case 70:
                case 71:
                    return "RTF Dokument";
                // Id 72 has no label, so it falls to the default and shows the base text.
                case 73:
                case 74:
                    return "HTML Dokument";
                case 75:
                    // From 75 to 88, each odd id returns a caption naming a format and the next
                    // even id a caption ending in "Datei", e.g. 79 gives "JPEG Dokument" and 80
                    // gives "JPEG Datei".
                    return "BMP Dokument";
                case 76:
                    return "BMP Datei";
                case 77:
                    return "GIF Dokument";
                case 78:
                    return "GIF Datei";
                case 79:
                    return "JPEG Dokument";
                case 80:
                    return "JPEG Datei";
                case 81:
                    return "PNG Export";
                case 82:
                    return "PNG Datei";
                case 83:
                    return "TIFF Export";
                case 84:
                    return "TIFF Datei";
                case 85:
                    return "EMF Dokument";
                case 86:
                    return "EMF Datei";
                case 87:
                    return "WMF Dokument";
                case 88:
                    return "WMF Datei";
                case 91:
                    // Returned as a composite format string with two placeholders; passed to
                    // string.Format with, say, 3 and 10, it yields "Seite 3 von 10", and an
                    // unbalanced brace would make that call throw a FormatException.
                    return "Seite {0} von {1}";
                case 92:
                    // The trailing space is part of the returned value, so this differs from the
                    // "Größe" returned for 21, 22, 54 and 283.
                    return "Größe ";
                // Tagged block with gaps at 113, 114, 117, 118, 129 and 133; those gap ids, like
                // 93 to 97, go to the default and get the untagged base text.
                case 98: case 99: case 100: case 101: case 102: case 103: case 104: case 105:
                case 106: case 107: case 108: case 109: case 110: case 111: case 112:
                case 115: case 116:
                case 119: case 120: case 121: case 122: case 123: case 124: case 125: case 126:
                case 127: case 128:
                case 130: case 131: case 132:
                case 134: case 135: case 136: case 137: case 138: case 139: case 140:
                    return $"{base.GetLocalizedString(id)}({id})";
                case 145:
                    // Only literal between 93 and 204; 141 to 144, 157, 158, 160, 161 and 163 to
                    // 170 are unlabeled.
                    return "Fertig";
                case 146: case 147: case 148: case 149: case 150: case 151: case 152: case 153:
                case 154: case 155: case 156:
                case 159:
                case 162:
                case 171: case 172: case 173: case 174: case 175: case 176: case 177: case 178:
                case 179: case 180: case 181: case 182: case 183: case 184: case 185: case 186:
                case 187: case 188: case 189: case 190: case 191: case 192: case 193: case 194:
                case 195: case 196: case 197: case 198: case 199: case 200: case 201: case 202:
                case 203: case 204:
                    return $"{base.GetLocalizedString(id)}({id})";
                case 205:
                    // Ends in a space like the text for 92; 206 to 208 have no label and use the
                    // base text.
                    return "Seite: ";
                case 209:
                case 210:
                    return "Wasserzeichen";
                // From 211 to 269 every id has its own label apart from 244, and several repeat
                // literals used elsewhere, e.g. 235 and 253 return "Hintergrund" like 35 and 36.
                case 211:
                    return "Abschneiden";
                case 212:
                    return "Vergrößern";
                case 213:
                    return "sobald als möglich";
                case 214:
                    return "Vertraulich!";
                case 215:
                    return "Kopie";
                case 216:
                    return "Nicht Kopieren!";
                case 217:
                    return "Entwurf";
                case 218:
                    return "Diskussionsgrundlage";
                case 219:
                    return "Original";
                case 220:
                    return "Persönlich";
                case 221:
                    return "Beispiel";
                case 222:
                    return "Streng vertraulich!";
                case 223:
                    return "Dringend!";
                case 224:
                    return "Horizontal";
                case 225:
                    return "Vertikal";
                case 226:
                // Within 224 to 235, only 226 and 227 share a label.
                case 227:
                    return "Diagonal";
                case 228:
                    return "Unten";
                case 229:
                    return "Mitte";
                case 230:
                    return "Oben";
                case 231:
                    return "Links";
                case 232:
                    return "Zentriert";
                case 233:
                    return "Rechts";
                case 234:
                    return "Vordergrund";
                case 235:
                    return "Hintergrund";
                case 236:
                    return "Alle";
                case 237:
                    // 244 is skipped, so it gets the base text.
                    return "Seitenbereich";
                case 238:
                case 239:
                    return "Speichern unter";
                case 240:
                    return "PDF Dokument";
                case 241:
                    return "HTML Dokument";
                case 242:
                    return "MHT Dokument";
                case 243:
                    return "RTF Dokument";
                case 245:
                case 246:
                    return "Excel Dokument";
                case 247:
                    return "CSV Dokument";
                case 248:
                    return "Text Dokument";
                case 249:
                    return "Internes Dokument";
                case 250:
                    return "XPS Dokument";
                case 251:
                    return "Datei";
                case 252:
                    return "Ansicht";
                case 253:
                    return "Hintergrund";
                case 254:
                    return "Seite einrichten";
                case 255:
                    return "Druck";
                case 256:
                    return "Direktdruck";
                case 257:
                    return "Export";
                case 258:
                    return "Senden";
                case 259:
                    return "Beenden";
                case 260:
                    return "Ansicht";
                case 261:
                    return "Statuszeile";
                case 262:
                    return "Fortlaufend";
                case 263:
                    return "Vollständige Seiten";
                case 264:
                    return "Hintergrundfarbe";
                case 265:
                    return "Wasserzeichen";
                case 266:
                    return "Seitenbreite";
                case 267:
                    return "Textbreite";
                case 268:
                    return "Ganze Seite";
                case 269:
                    return "2 Seiten";
                // Unlike 91, these two return separate words without placeholders; 270, 271 and
                // 274 have no label.
                case 272:
                    return "Seite";
                case 273:
                    return "von";
                case 275:
                    return "Datum";
                case 276:
                    return "Zeit";
                case 277:
                    return "Benutzer";
                // 278 and 279 share one caption; 280 is unlabeled.
                case 278:
                case 279:
                    return "Von";
                case 281:
                    return "Hauptmenü";
                case 282:
                    return "Statuszeile";
                case 283:
                    return "Größe";
                case 284:
                    return "Anpassen an";
                case 285:
                    // The leading percent sign is plain text here, not a format placeholder.
                    return "% Normalgröße";
                case 286:
                    return "Passe in";
                case 287:
                    return "Seitenbreiten";
                case 288:
                    // Many captions from here on end in a colon, and some wordings recur under
                    // several ids, e.g. "Seitenbereich:" for 288, 335 and 379, so changing a
                    // wording means editing each id that returns it.
                    return "Seitenbereich:";
                case 291:
                    return "Komprimieren:";
                case 292:
                    return "Druckdialog beim Öffnen anzeigen:";
                case 293:
                    return "Diese Fonts nie einfügen:";
                // 294, 295 and 302 to 306 have no label and keep the base text.
                case 296:
                    return "Bildqualität";
                case 297:
                    return "sehr gering";
                case 298:
                    return "gering";
                case 299:
                    return "mittel";
                case 300:
                    return "hoch";
                case 301:
                    return "sehr hoch";
                // Ids 312 to 326 are skipped and fall to the default.
                case 307:
                    return "Autor:";
                case 308:
                    return "Anwendung:";
                case 309:
                    return "Titel:";
                case 310:
                    return "Betreff:";
                case 311:
                    return "Schlüsselworte:";
                // The wordings returned for 328 to 330 recur for 341 and 342 and again for 376 to
                // 378.
                case 327:
                    return "Exporttyp:";
                case 328:
                    return "Eine Datei";
                case 329:
                    return "Eine Datei pro Seite";
                case 330:
                    return "Viele Dateien";
                case 331:
                    return "Zeichensatz";
                case 332:
                    return "Titel:";
                case 333:
                    return "Entfernen:";
                case 335:
                    return "Seitenbereich:";
                case 336:
                    return "Seitenrand:";
                case 337:
                    return "Randfarbe:";
                case 340:
                    return "Exporttyp";
                case 341:
                    return "Eine Datei";
                case 342:
                    return "Eine Datei pro Seite";
                case 343:
                    return "Seitenbereich";
                case 344:
                    return "Wasserzeichen:";
                // 345 to 351, 359 and 360 are unlabeled and fall to the default.
                case 352:
                    return "Texttrenner";
                case 353:
                    return "Texttrenner TAB Alias";
                case 354:
                    return "Zeichensatz";
                case 355:
                    return "Text mit Anführungszeichen";
                case 356:
                    return "Exportart";
                case 357:
                    return "Werte";
                case 358:
                    return "Texte";
                case 361:
                    return "Gitterlinien";
                case 362:
                    return "Original XLS";
                case 363:
                    return "Hyperlinks";
                case 364:
                    return "Blattname";
                // Ids 365 to 374 have no label; this block repeats page range, margin and color
                // wordings already returned for 335 to 337.
                case 375:
                    return "Grafikexportart:";
                case 376:
                    return "Eine Datei";
                case 377:
                    return "Eine Datei pro Seite";
                case 378:
                    return "Viele Dateien";
                case 379:
                    return "Seitenbereich:";
                case 380:
                    return "Seitenrand:";
                case 381:
                    return "Randfarbe:";
                case 382:
                    return "Grafikformat:";
                case 383:
                    return "Auflösung";
                case 384:
                    return "Originalformat komprimiert";
                case 385:
                    return "Seitenbereich";
                // 386 to 398 are unlabeled.
                case 399:
                    return "Ausgabeverzeichnis";
                case 400:
                    // Ids 400 to 411 return settings captions, with 401 and 402 sharing one and
                    // 409 unlabeled.
                    return "PDF Einstellungen";
                case 401:
                case 402:
                    return "Excel Einstellungen";
                case 403:
                    return "Text Einstellungen";
                case 404:
                    return "CSV Einstellungen";
                case 405:
                    return "Grafik Einstellungen";
                case 406:
                    return "HTML Einstellungen";
                case 407:
                    return "MHT Einstellungen";
                case 408:
                    return "RTF Einstellungen";
                case 410:
                    return "Internes Format Einstellungen";
                case 411:
                    return "XPS Einstellungen";
                // 614 and 615 sit out of numeric order; C# matches constant labels by value rather
                // than position and rejects duplicate labels at compile time, so each id resolves
                // to exactly one branch wherever it is written.
                case 614:
                    return $"{base.GetLocalizedString(id)}({id})";
                case 615:
                    return "Öffnen";
                // Tagged block for 412 to 449; 420 is absent and keeps the plain base text.
                case 412: case 413: case 414: case 415: case 416: case 417: case 418: case 419:
                case 421: case 422: case 423: case 424: case 425: case 426: case 427: case 428:
                case 429: case 430: case 431: case 432: case 433: case 434: case 435: case 436:
                case 437: case 438: case 439: case 440: case 441: case 442: case 443: case 444:
                case 445: case 446: case 447: case 448: case 449:
                    return $"{base.GetLocalizedString(id)}({id})";
                // 450 and 451 get literals; 452 and 453 are unlabeled.
                case 450:
                    return "Speichern";
                case 451:
                    return "Öffnen";
                case 454: case 455: case 456: case 457: case 458: case 459: case 460: case 461:
                case 462: case 463: case 464: case 465: case 466: case 467: case 468: case 469:
                case 470: case 471: case 472: case 473: case 474: case 475: case 476: case 477:
                case 478: case 479: case 480: case 481: case 482:
                    return $"{base.GetLocalizedString(id)}({id})";
                case 483:
                    return "Speichern";
                // Last tagged block, 484 to 613. Ids skipped inside it (485, 486, 518, 519, 524,
                // 534, 549, 559, 570, 579, 589 and 598) return the plain base text.
                case 484:
                case 487: case 488: case 489: case 490: case 491: case 492: case 493: case 494:
                case 495: case 496: case 497: case 498: case 499: case 500: case 501: case 502:
                case 503: case 504: case 505: case 506: case 507: case 508: case 509: case 510:
                case 511: case 512: case 513: case 514: case 515: case 516: case 517:
                case 520: case 521: case 522: case 523:
                case 525: case 526: case 527: case 528: case 529: case 530: case 531: case 532:
                case 533:
                case 535: case 536: case 537: case 538: case 539: case 540: case 541: case 542:
                case 543: case 544: case 545: case 546: case 547: case 548:
                case 550: case 551: case 552: case 553: case 554: case 555: case 556: case 557:
                case 558:
                case 560: case 561: case 562: case 563: case 564: case 565: case 566: case 567:
                case 568: case 569:
                case 571: case 572: case 573: case 574: case 575: case 576: case 577: case 578:
                case 580: case 581: case 582: case 583: case 584: case 585: case 586: case 587:
                case 588:
                case 590: case 591: case 592: case 593: case 594: case 595: case 596: case 597:
                case 599: case 600: case 601: case 602: case 603: case 604: case 605: case 606:
                case 607: case 608: case 609: case 610: case 611: case 612: case 613:
                    return $"{base.GetLocalizedString(id)}({id})";
                // Every id matched by no label, including any value above 615, returns the base
                // localizer's text unchanged, so only the labeled ids differ from the DevExpress
                // default.
                default:
                    return base.GetLocalizedString(id);
            }
        }

    }
}
