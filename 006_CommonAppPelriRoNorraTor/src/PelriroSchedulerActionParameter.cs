/*
 * Extends the scheduler action parameter with three onboarding settings, which start as false,
 * false and DateTime.MinValue until a caller assigns them.
 */
namespace Common.App.PelriRo.NorraTor {
    using Common.Foundation.SELBENORFileUpload;
    using System;

    public class PelriroSchedulerActionParameter : SchedulerActionParamater {

        public PelriroSchedulerActionParameter() {
            // Vorbelegungen
            this.ZbrOnBoardingStamm = false;
            this.ZbrOnBoardingKonten = false;
            // DateTime.MinValue stays in place until a caller assigns a real date.
            this.ZbrOnBoardingWj = DateTime.MinValue;
        }

        public Boolean ZbrOnBoardingStamm { get; set; }

        public DateTime ZbrOnBoardingWj { get; set; }

        public Boolean ZbrOnBoardingKonten { get; set; }
    }
}
