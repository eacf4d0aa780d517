using MetroFramework;
using System.Collections.Generic;

namespace QuameTix.Protocols.OCPP.SmartCharging
{
    /// <summary>
    /// Form de los perfiles de carga
    /// </summary>
    public partial class frmChargingProfile : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// CreateChargingProfile refuses a new profile once the list holds this many, showing a
        /// message instead.
        /// </summary>
        private const int MAX_PROFILES = 25;
        private const int MAX_PERIODS = 50;

        //Booleanos que indican si se ha modificado algun valor de los perfiles y schedules o de un periodo
        private bool needSaveProfile = false;
        private bool needSavePeriod = false;
        //Indices del perfil y el periodo que estan seleccionados
        private int currentSelectedProfile = 0;
        private int currentSelectedPeriod = 0;

        /// <summary>
        /// Lista de perfiles.
        /// </summary>
        private List<ChargingProfile> _profiles;
        /// <summary>
        /// Commissioning is only attempted while this object reports Connected.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
    }
}
