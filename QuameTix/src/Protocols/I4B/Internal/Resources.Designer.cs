namespace QuameTix.Protocols.I4B.Internal {
    /// <summary>
    ///   Strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen
    // com a opção /str novamente ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QuameTix.Protocols.I4B.Internal.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usem essa classe de recurso de tipagem forte.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ativa.
        /// </summary>
        internal static string ch_active {
            get {
                return ResourceManager.GetString("ch_active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ativa.
        /// </summary>
        internal static string ch_active_tt {
            get {
                return ResourceManager.GetString("ch_active_tt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Bit.
        /// </summary>
        internal static string ch_bit {
            get {
                return ResourceManager.GetString("ch_bit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Bit.
        /// </summary>
        internal static string ch_bit_tt {
            get {
                return ResourceManager.GetString("ch_bit_tt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ID.
        /// </summary>
        internal static string ch_configId {
            get {
                return ResourceManager.GetString("ch_configId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ID.
        /// </summary>
        internal static string ch_configId_tt {
            get {
                return ResourceManager.GetString("ch_configId_tt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Descrição, ela será o Widget Label no MAPS.
        /// </summary>
        internal static string ch_description {
            get {
                return ResourceManager.GetString("ch_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Descrição.
        /// </summary>
        internal static string ch_description_tt {
            get {
                return ResourceManager.GetString("ch_description_tt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Dispositivo.
        /// </summary>
        internal static string ch_device {
            get {
                return ResourceManager.GetString("ch_device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Dispositivo.
        /// </summary>
        internal static string ch_device_tt {
            get {
                return ResourceManager.GetString("ch_device_tt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a R/W.
        /// </summary>
        internal static string ch_rwMode {
            get {
                return ResourceManager.GetString("ch_rwMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Leitura/Escrita.
        /// </summary>
        internal static string ch_rwMode_tt {
            get {
                return ResourceManager.GetString("ch_rwMode_tt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Widget.
        /// </summary>
        internal static string ch_widget {
            get {
                return ResourceManager.GetString("ch_widget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Widget.
        /// </summary>
        internal static string ch_widget_tt {
            get {
                return ResourceManager.GetString("ch_widget_tt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor invalido.
        /// </summary>
        internal static string error_invalidValue {
            get {
                return ResourceManager.GetString("error_invalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Número máximo de dispositivos alcançado para esta licença: {0}.
        /// </summary>
        internal static string license_maxDevices {
            get {
                return ResourceManager.GetString("license_maxDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Número máximo de objetos alcançado para esta licença.
        /// </summary>
        internal static string license_maxObjects {
            get {
                return ResourceManager.GetString("license_maxObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Número máximo de widgets alcançado para esta licença: {0}.
        /// </summary>
        internal static string license_maxWidgets {
            get {
                return ResourceManager.GetString("license_maxWidgets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Um ou mais objetos binários são inválidos.
        /// </summary>
        internal static string message_check_invalidBit {
            get {
                return ResourceManager.GetString("message_check_invalidBit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Um ou mais dispositivos são inválidos.
        /// </summary>
        internal static string message_check_invalidDevice {
            get {
                return ResourceManager.GetString("message_check_invalidDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Uma ou mais configurações de Leitura/Escrita são inválidas.
        /// </summary>
        internal static string message_check_invalidRWMode {
            get {
                return ResourceManager.GetString("message_check_invalidRWMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Um ou mais widgets são inválidos.
        /// </summary>
        internal static string message_check_invalidWidget {
            get {
                return ResourceManager.GetString("message_check_invalidWidget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Definir cópias deste widget e parâmetros de extensão.
        /// </summary>
        internal static string message_cloneWidgetCaption {
            get {
                return ResourceManager.GetString("message_cloneWidgetCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Cópias do widget{0} .
        /// </summary>
        internal static string message_cloneWidgetLabel {
            get {
                return ResourceManager.GetString("message_cloneWidgetLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Excluir widget?.
        /// </summary>
        internal static string message_deleteWidget {
            get {
                return ResourceManager.GetString("message_deleteWidget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Widgets: {0} desativados.
        /// </summary>
        internal static string message_devDisabledWidgets {
            get {
                return ResourceManager.GetString("message_devDisabledWidgets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Este dispositivo não possui widgets.
        /// </summary>
        internal static string message_devNoWidgets {
            get {
                return ResourceManager.GetString("message_devNoWidgets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Widgets: {0} não atribuídos.
        /// </summary>
        internal static string message_devUnassignedWidgets {
            get {
                return ResourceManager.GetString("message_devUnassignedWidgets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Número máximo de dispositivos alcançado para esta licença: {0}.
        /// </summary>
        internal static string message_maxDevices_Treeview {
            get {
                return ResourceManager.GetString("message_maxDevices_Treeview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Número máximo de widgets alcançado para esta licença.
        /// </summary>
        internal static string message_maxWidgets {
            get {
                return ResourceManager.GetString("message_maxWidgets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Broker MQTT:.
        /// </summary>
        internal static string test_broker {
            get {
                return ResourceManager.GetString("test_broker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a TTL de respostas.
        /// </summary>
        internal static string test_conn_responseTTL {
            get {
                return ResourceManager.GetString("test_conn_responseTTL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Existe uma conexão de rede ativa.
        /// </summary>
        internal static string test_connected {
            get {
                return ResourceManager.GetString("test_connected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Gateway:.
        /// </summary>
        internal static string test_gateway {
            get {
                return ResourceManager.GetString("test_gateway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Serviço local:.
        /// </summary>
        internal static string test_internet {
            get {
                return ResourceManager.GetString("test_internet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Adicionar objeto binário.
        /// </summary>
        internal static string tooltip_b_addBinaryItem {
            get {
                return ResourceManager.GetString("tooltip_b_addBinaryItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Adicionar dispositivo.
        /// </summary>
        internal static string tooltip_b_addDevice {
            get {
                return ResourceManager.GetString("tooltip_b_addDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Adicionar item de enumeração.
        /// </summary>
        internal static string tooltip_b_addEnumItem {
            get {
                return ResourceManager.GetString("tooltip_b_addEnumItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Adicionar widget.
        /// </summary>
        internal static string tooltip_b_addWidget {
            get {
                return ResourceManager.GetString("tooltip_b_addWidget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Testar conexão ao broker MQTT.
        /// </summary>
        internal static string tooltip_b_checkCloudConnection {
            get {
                return ResourceManager.GetString("tooltip_b_checkCloudConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Remover objeto binário.
        /// </summary>
        internal static string tooltip_b_deleteBinaryItem {
            get {
                return ResourceManager.GetString("tooltip_b_deleteBinaryItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Remover item de enumeração.
        /// </summary>
        internal static string tooltip_b_deleteEnumItem {
            get {
                return ResourceManager.GetString("tooltip_b_deleteEnumItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Remover widget.
        /// </summary>
        internal static string tooltip_b_deleteWidget {
            get {
                return ResourceManager.GetString("tooltip_b_deleteWidget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Duplicar este dispositivo.
        /// </summary>
        internal static string tooltip_b_deviceClone {
            get {
                return ResourceManager.GetString("tooltip_b_deviceClone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Remover este dispositivo.
        /// </summary>
        internal static string tooltip_b_deviceDelete {
            get {
                return ResourceManager.GetString("tooltip_b_deviceDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Duplicar este widget.
        /// </summary>
        internal static string tooltip_b_widgetClone {
            get {
                return ResourceManager.GetString("tooltip_b_widgetClone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Agrupa widgets por unidade de medida.
        /// </summary>
        internal static string tooltip_cb_widgetCategory {
            get {
                return ResourceManager.GetString("tooltip_cb_widgetCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecione uma unidade previamente configurada no MAPS.
        /// </summary>
        internal static string tooltip_cb_widgetNumUnits {
            get {
                return ResourceManager.GetString("tooltip_cb_widgetNumUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Define se o widget permite apenas leitura, apenas escrita ou leitura e escrita.
        /// </summary>
        internal static string tooltip_cb_widgetRWMode {
            get {
                return ResourceManager.GetString("tooltip_cb_widgetRWMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tipo de widget.
        /// </summary>
        internal static string tooltip_cb_widgetType {
            get {
                return ResourceManager.GetString("tooltip_cb_widgetType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Número de bits do objeto binário.
        /// </summary>
        internal static string tooltip_nb_widgetBinBitsNum {
            get {
                return ResourceManager.GetString("tooltip_nb_widgetBinBitsNum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor padrão que será retornado quando a leitura do widget retornar um valor fora da faixa de valores permitidos.
        /// </summary>
        internal static string tooltip_nb_widgetNumDef {
            get {
                return ResourceManager.GetString("tooltip_nb_widgetNumDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor máximo de escrita.
        /// </summary>
        internal static string tooltip_nb_widgetNumMax {
            get {
                return ResourceManager.GetString("tooltip_nb_widgetNumMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor mínimo de escrita.
        /// </summary>
        internal static string tooltip_nb_widgetNumMin {
            get {
                return ResourceManager.GetString("tooltip_nb_widgetNumMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor incremental de escritas.
        /// </summary>
        internal static string tooltip_nb_widgetNumStep {
            get {
                return ResourceManager.GetString("tooltip_nb_widgetNumStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nome que irá descrever o que este dispositivo representa.
        /// </summary>
        internal static string tooltip_tb_deviceName {
            get {
                return ResourceManager.GetString("tooltip_tb_deviceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Opcional, se informado deve ter no mínimo {0} caracteres.
        /// </summary>
        internal static string tooltip_tb_widgetName {
            get {
                return ResourceManager.GetString("tooltip_tb_widgetName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Código da unidade à ser exibido na tela.
        /// </summary>
        internal static string tooltip_tb_widgetNumUnitsCode {
            get {
                return ResourceManager.GetString("tooltip_tb_widgetNumUnitsCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Descrição do widget com menos de {0} caracteres.
        /// </summary>
        internal static string warning_minDescription {
            get {
                return ResourceManager.GetString("warning_minDescription", resourceCulture);
            }
        }
    }
}
