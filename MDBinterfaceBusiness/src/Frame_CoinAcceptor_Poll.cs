namespace MDBinterfaceBusiness
{
    /// <summary>
    /// Coin acceptor poll reply, read as a 16-bit word from the first 4 hex characters.
    /// </summary>
    public class Frame_CoinAcceptor_Poll : MDBinterfaceFrame
    {
        // Tipo de Evento 
        public const int POOL_TYPE_MANUALDISPENSE    = 0; /* Dispensador para manual */
        public const int POOL_TYPE_COINSDEPOSIT      = 1; /* Moeda selecionada */
        public const int POOL_TYPE_STATUSMESSAGE     = 2; /* Mensagem  */
        // Rota das moedas
        public const int POOL_ROUTE_BOX              = 0; /* Cache */
        public const int POOL_ROUTE_TUBES            = 1; /* Tubo */
        public const int POOL_ROUTE_NOTUSED          = 2; /* Not Used */
        public const int POOL_ROUTE_REJECT           = 3; /* Rejeitada */
        // Mensagens 
        public const int POOL_ESCROW_REQUEST         = 1; /* Essa moeda nao vai entrar */
        public const int POOL_PAYOUT_BUSY            = 2; /* Estou dispensando moedas */
        // Mensagens de Status
        public const int POOL_STATUS_NONE              = 0x00; /* Sem Atividades */
        public const int POOL_STATUS_ESCROWREQ         = 0x01; /* Essa moeda... */
        public const int POOL_STATUS_PAYOUTBUSY        = 0x02; /* Dispensando Moedas */
        public const int POOL_STATUS_NOCREDIT          = 0x03; /* Moeda Sem credito */
        public const int POOL_STATUS_DEFECTIVETUBESENSOR= 0x04; /* Parece que o tubo nao esta funcionando */
        public const int POOL_STATUS_DOUBLEARRIVAL     = 0x05; /* Moedas estao chegnado juntas */
        public const int POOL_STATUS_ACCEPTORUNPLUGED  = 0x06; /* O Validador temporariamente desligado */
        public const int POOL_STATUS_TUBEJAM           = 0x07; /* Jam no Tubo*/
        public const int POOL_STATUS_ROMCHKERROR       = 0x08; /* Checksum/CRC= Erro */
        public const int POOL_STATUS_COINROUTINGERROR  = 0x09; /* Erro na rota da moeda para cache/tubo */
        public const int POOL_STATUS_CHARGERBUSY       = 0x0a; /* Ocupado Reprogramando */
        public const int POOL_STATUS_CHANGERWASRESET   = 0x0b; /* Desligado e Ligado antes de devolver as moedas*/
        public const int POOL_STATUS_COINJAM           = 0x0c; /* As moedas entraram de ato e nao pode sair */
        public const int POOL_STATUS_COINREMOVED       = 0x0d; /* A moeda asceita foi removida do sensor*/

        public    int poolType { get; private set; }
        public    int coinType { get; private set; }
        public    int coinQtd { get; private set; }
        public    int coinRoute { get; private set; }
        public    int statusType { get; private set; }
        public    byte coinSN { get; private set; }

        public Frame_CoinAcceptor_Poll() { }

        public override bool Parse()
        {
            // Bit 15 means manual dispense, bit 14 means coin deposit, otherwise the high byte is
            // the status. The bits are checked in that order.
            int frm = GetInt(0, DataStr);
            statusType = POOL_STATUS_NONE;
            if ( (frm & 0x8000) != 0 )
            {
                // In manual dispense no coin fields are set, so they keep their previous values.
                poolType = POOL_TYPE_MANUALDISPENSE;
            }
            else if ( (frm & 0x4000) != 0 )
            {
                poolType = POOL_TYPE_COINSDEPOSIT;
                // Deposit layout: bits 13 and 12 are the route, bits 11 to 8 the coin type, bits 7
                // to 0 the count. For example, 0x5203 gives route 1 (tubes), type 2, quantity 3.
                coinRoute = (frm & 0x3000) >> 12;
                coinType = (frm & 0x0F00) >> 8;
                coinQtd = (frm & 0x00FF);
                // The fifth and sixth hex characters hold the coin serial byte; it is 0 when
                // absent.
                coinSN = GetByte(4, DataStr);
            } else {
                poolType = POOL_TYPE_STATUSMESSAGE;
                statusType = (frm & 0xFF00) >> 8;
            }
            return true;
        }
    }
}
