/*
 * Maps the entity classes onto a MySQL-family schema through Entity Framework Core. Each DbSet
 * exposes one table, and OnModelCreating fixes table names, keys, indexes, column types, lengths,
 * database defaults, and foreign keys with their constraint names. EF builds the model once per
 * context type and reuses it, so edits here reach the database only through a migration or a
 * matching schema change. Many rows link to an estacion, empresa, solicitud_servicio, certificado,
 * or bitacora row through the foreign keys below. Delete rules are chosen per relationship, and
 * rows whose relationship has no explicit rule fall back to EF's convention.
 */
using Microsoft.EntityFrameworkCore;

namespace API_RALMEREL.Models;

/// <summary>
/// One instance tracks the entities it loads and writes their changes in SaveChanges. A DbContext
/// must not be used by two threads at once, so each request or unit of work needs its own instance.
/// </summary>
public class renlanix_ralmerel_certificadoContext : DbContext
{
    /// <summary>
    /// The options are the only source of the database provider and connection settings, since the
    /// class does not override OnConfiguring. They are normally built by the host's dependency
    /// injection registration and handed in here.
    /// </summary>
    public renlanix_ralmerel_certificadoContext(DbContextOptions<renlanix_ralmerel_certificadoContext> options)
        : base(options)
    {
    }

    /// <summary>
    /// Where an entity below has no ToTable call, EF names its table after the DbSet property.
    /// Renaming one of those properties therefore points the context at a different table.
    /// </summary>
    public virtual DbSet<acta_recepcion> acta_recepcions { get; set; }

    public virtual DbSet<bita_actualiza_precio> bita_actualiza_precios { get; set; }

    public virtual DbSet<bita_actualiza_precio_detalle> bita_actualiza_precio_detalles { get; set; }

    public virtual DbSet<bita_bitacora_reg_IT_MTO> bita_bitacora_reg_IT_MTOs { get; set; }

    public virtual DbSet<bita_cbita_preg_IT_MTO> bita_cbita_preg_IT_MTOs { get; set; }

    public virtual DbSet<bita_cbitacora> bita_cbitacoras { get; set; }

    /// <summary>
    /// The set property name is bita_cfirmaAutorizada while the entity type is
    /// bita_cfirmaAutorizadum. The table follows the property name, because the entity's
    /// configuration has no ToTable call.
    /// </summary>
    public virtual DbSet<bita_cfirmaAutorizadum> bita_cfirmaAutorizada { get; set; }

    public virtual DbSet<bita_cpreg_mto_preventivo> bita_cpreg_mto_preventivos { get; set; }

    public virtual DbSet<bita_cproducto> bita_cproductos { get; set; }

    public virtual DbSet<bita_ctecnico> bita_ctecnicos { get; set; }

    public virtual DbSet<bita_dias_limpieza> bita_dias_limpiezas { get; set; }

    public virtual DbSet<bita_dispensario> bita_dispensarios { get; set; }

    public virtual DbSet<bita_dispensario_detalle> bita_dispensario_detalles { get; set; }

    public virtual DbSet<bita_recepcion_producto> bita_recepcion_productos { get; set; }

    public virtual DbSet<bita_recepcion_producto_detalle> bita_recepcion_producto_detalles { get; set; }

    public virtual DbSet<bita_reg_limpieza_varia> bita_reg_limpieza_varias { get; set; }

    public virtual DbSet<bita_reg_mto> bita_reg_mtos { get; set; }

    public virtual DbSet<bita_resp_IT_MTO> bita_resp_IT_MTOs { get; set; }

    public virtual DbSet<bita_resp_lim_diario> bita_resp_lim_diarios { get; set; }

    public virtual DbSet<bita_resul_herme> bita_resul_hermes { get; set; }

    public virtual DbSet<bita_resul_linea> bita_resul_lineas { get; set; }

    public virtual DbSet<bita_resul_tanque> bita_resul_tanques { get; set; }

    public virtual DbSet<cequipo> cequipos { get; set; }

    public virtual DbSet<cequipo_clasificacion> cequipo_clasificacions { get; set; }

    public virtual DbSet<cequipo_tipo> cequipo_tipos { get; set; }

    public virtual DbSet<certificado> certificados { get; set; }

    public virtual DbSet<cestado> cestados { get; set; }

    public virtual DbSet<cliente> clientes { get; set; }

    public virtual DbSet<clista_a_pregunta> clista_a_preguntas { get; set; }

    public virtual DbSet<clista_b_pregunta> clista_b_preguntas { get; set; }

    public virtual DbSet<clista_c_pregunta> clista_c_preguntas { get; set; }

    public virtual DbSet<cnormatividad> cnormatividads { get; set; }

    public virtual DbSet<contrato_servicio> contrato_servicios { get; set; }

    public virtual DbSet<crequerimiento> crequerimientos { get; set; }

    public virtual DbSet<cumplimiento_certificado> cumplimiento_certificados { get; set; }

    public virtual DbSet<empresa> empresas { get; set; }

    public virtual DbSet<equipo_prog_certificado> equipo_prog_certificados { get; set; }

    public virtual DbSet<equipos_detalle> equipos_detalles { get; set; }

    public virtual DbSet<estacion> estacions { get; set; }

    public virtual DbSet<inspector> inspectors { get; set; }

    public virtual DbSet<lista_a_respuesta> lista_a_respuestas { get; set; }

    public virtual DbSet<lista_b_respuesta> lista_b_respuestas { get; set; }

    public virtual DbSet<lista_c_respuesta> lista_c_respuestas { get; set; }

    public virtual DbSet<listas_inspeccion> listas_inspeccions { get; set; }

    public virtual DbSet<normatividad_certificado> normatividad_certificados { get; set; }

    public virtual DbSet<provedores_certificado> provedores_certificados { get; set; }

    public virtual DbSet<revision> revisions { get; set; }

    public virtual DbSet<solicitud_servicio> solicitud_servicios { get; set; }

    public virtual DbSet<tipo_usuario> tipo_usuarios { get; set; }

    public virtual DbSet<usuario> usuarios { get; set; }

    public virtual DbSet<vendedor> vendedors { get; set; }

    /// <summary>
    /// EF calls this once while building the model, not once per context instance. The
    /// configuration must therefore depend only on the model, never on per-request data.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Every text column inherits this character set and collation unless overridden. utf8mb3
        // stores at most three bytes per character, so four-byte characters such as emoji cannot
        // be stored. The general_ci collation makes string comparisons and unique indexes
        // case-insensitive.
        modelBuilder
            .UseCollation("utf8mb3_general_ci")
            .HasCharSet("utf8mb3");

        // acta_recepcion has five foreign keys: empresa, revision, solicitud, and two inspector
        // references. Four of them use ClientSetNull, while id_revision uses EF's default rule.
        modelBuilder.Entity<acta_recepcion>(entity =>
        {
            entity.ToTable("acta_recepcion");

            // Index names here are the database index names that migrations create or expect. They
            // do not affect the SQL that EF generates for queries.
            entity.HasIndex(e => e.id_revision, "acta_recepcion_fk_rev_idx");

            entity.HasIndex(e => e.id_empresa, "id_empresa");

            entity.HasIndex(e => e.id_solicitud, "id_solicitud");

            // This declares a separate, non-unique index on id as model metadata for migrations.
            // It does not change how EF generates or tracks key values.
            entity.HasIndex(e => e.id, "idx_acta_id");

            entity.HasIndex(e => e.inspector_informaticos, "inspector_informaticos");

            entity.HasIndex(e => e.inspector_medicion, "inspector_medicion");

            // The database fills cancelado with '0' when the INSERT leaves it out. EF leaves it
            // out when a nullable property is null, or when a non-nullable property still holds
            // its CLR default, so new rows start uncancelled either way.
            entity.Property(e => e.cancelado).HasDefaultValueSql("'0'");
            // fecha_creacion is a datetime column, stored as given. fecha_ultima_modificacion is a
            // timestamp column, which MySQL converts between the session time zone and UTC and
            // which has a narrower range than datetime.
            entity.Property(e => e.fecha_creacion).HasColumnType("datetime");
            entity.Property(e => e.fecha_ultima_modificacion).HasColumnType("timestamp");
            // Both inspector keys are strings of at most 20 characters. They must fit the key of
            // the principal entity they reference.
            entity.Property(e => e.inspector_informaticos).HasMaxLength(20);
            entity.Property(e => e.inspector_medicion).HasMaxLength(20);
            entity.Property(e => e.status).HasMaxLength(150);
            entity.Property(e => e.usuario_ultima_modificacion).HasMaxLength(100);

            // With ClientSetNull, EF sets id_empresa to null on tracked acta_recepcion rows when
            // their empresa is deleted in the same context, and the database constraint does not
            // cascade. If id_empresa is non-nullable, SaveChanges throws instead. Dependent rows
            // that are not loaded make the database reject the delete.
            entity.HasOne(d => d.id_empresaNavigation).WithMany(p => p.acta_recepcions)
                .HasForeignKey(d => d.id_empresa)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("acta_recepcion_ibfk_1");

            // No OnDelete is given, so EF's convention decides from id_revision's nullability in
            // the entity class. A required key gives cascade delete, so deleting a revision
            // removes its actas. An optional key gives ClientSetNull behaviour.
            entity.HasOne(d => d.id_revisionNavigation).WithMany(p => p.acta_recepcions)
                .HasForeignKey(d => d.id_revision)
                .HasConstraintName("acta_recepcion_fk_rev");

            entity.HasOne(d => d.id_solicitudNavigation).WithMany(p => p.acta_recepcions)
                .HasForeignKey(d => d.id_solicitud)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("acta_recepcion_ibfk_2");

            // The two inspector relationships each have their own inverse collection on the
            // principal. EF needs distinct collections to tell the two foreign keys apart, so
            // navigating one never returns rows linked through the other.
            entity.HasOne(d => d.inspector_informaticosNavigation).WithMany(p => p.acta_recepcioninspector_informaticosNavigations)
                .HasForeignKey(d => d.inspector_informaticos)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("acta_recepcion_ibfk_5");

            entity.HasOne(d => d.inspector_medicionNavigation).WithMany(p => p.acta_recepcioninspector_medicionNavigations)
                .HasForeignKey(d => d.inspector_medicion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("acta_recepcion_ibfk_4");
        });

        // Price-update header rows belong to one bitacora and one estacion, both with
        // ClientSetNull. Their detail lines reference them through
        // bita_actualiza_precio_detalle.id_act_precio.
        modelBuilder.Entity<bita_actualiza_precio>(entity =>
        {
            entity.ToTable("bita_actualiza_precio");

            entity.HasIndex(e => e.id_bitacora, "id_bitacora");

            entity.HasIndex(e => e.id_estacion, "id_estacion");

            entity.HasIndex(e => e.id, "idx_actualiza_id");

            // fecha_creacion and modificacion are timestamp columns, so a value saved under one
            // session time zone reads back shifted when another zone is in effect.
            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            entity.Property(e => e.modificacion).HasColumnType("timestamp");

            entity.HasOne(d => d.id_bitacoraNavigation).WithMany(p => p.bita_actualiza_precios)
                .HasForeignKey(d => d.id_bitacora)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_actualiza_precio_ibfk_2");

            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.bita_actualiza_precios)
                .HasForeignKey(d => d.id_estacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_actualiza_precio_ibfk_1");
        });

        modelBuilder.Entity<bita_actualiza_precio_detalle>(entity =>
        {
            entity.ToTable("bita_actualiza_precio_detalle");

            // The index carries the same name as the foreign key constraint. InnoDB needs an index
            // on foreign key columns and creates one itself if none exists.
            entity.HasIndex(e => e.id_act_precio, "bita_actualiza_precio_detalle_ibfk_1");

            entity.HasIndex(e => e.id, "idx_actualiza_detalle_id");

            entity.Property(e => e.fecha_act).HasColumnType("timestamp");
            // MySQL BLOB holds at most 65,535 bytes. A larger signature image fails to store or is
            // truncated, depending on the server's SQL mode.
            entity.Property(e => e.firma_autoriza).HasColumnType("blob");
            entity.Property(e => e.folio_cre).HasMaxLength(50);
            // decimal(8,2) keeps two fractional digits and at most six integer digits, up to
            // 999999.99. A value such as 23.456 is rounded by the database to 23.46 on insert.
            entity.Property(e => e.precio_diesel).HasPrecision(8, 2);
            entity.Property(e => e.precio_prem).HasPrecision(8, 2);
            entity.Property(e => e.precio_regular).HasPrecision(8, 2);

            // No OnDelete is given here. If id_act_precio is required, the convention makes
            // deleting a price-update header also delete its detail lines.
            entity.HasOne(d => d.id_act_precioNavigation).WithMany(p => p.bita_actualiza_precio_detalles)
                .HasForeignKey(d => d.id_act_precio)
                .HasConstraintName("bita_actualiza_precio_detalle_ibfk_1");
        });

        modelBuilder.Entity<bita_bitacora_reg_IT_MTO>(entity =>
        {
            entity.ToTable("bita_bitacora_reg_IT_MTO");

            entity.HasIndex(e => e.id_bitacora, "id_bitacora");

            // This composite index serves filters on id_estacion alone, on id_estacion with
            // id_bitacora, or on all three columns. A query filtering only on folio or only on
            // id_bitacora cannot use it through the leftmost-prefix rule. It is not unique, so
            // repeated folios are allowed.
            entity.HasIndex(e => new { e.id_estacion, e.id_bitacora, e.folio }, "idx_bitacora_IT_MTO_cuenta_folio");

            entity.HasIndex(e => e.id, "idx_bitacora_IT_MTO_id");

            // fecha_operacion is a timestamp column here, while bita_reg_mto stores its
            // fecha_operacion as datetime. The two columns therefore behave differently across
            // time zones.
            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            entity.Property(e => e.fecha_operacion).HasColumnType("timestamp");
            entity.Property(e => e.firma_realiza).HasColumnType("blob");
            entity.Property(e => e.firma_supervisa).HasColumnType("blob");
            // hora_inicio and hora_fin are MySQL TIME columns without a date. TIME can also hold
            // values beyond 24 hours, so nothing here forces hora_fin to be later than
            // hora_inicio.
            entity.Property(e => e.hora_fin).HasColumnType("time");
            entity.Property(e => e.hora_inicio).HasColumnType("time");
            entity.Property(e => e.realizado_por).HasMaxLength(250);
            entity.Property(e => e.supervisado_por).HasMaxLength(250);

            // A bitacora or estacion with tracked maintenance records cannot be deleted unless EF
            // can null out id_bitacora and id_estacion on those rows.
            entity.HasOne(d => d.id_bitacoraNavigation).WithMany(p => p.bita_bitacora_reg_IT_MTOs)
                .HasForeignKey(d => d.id_bitacora)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_bitacora_reg_IT_MTO_ibfk_2");

            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.bita_bitacora_reg_IT_MTOs)
                .HasForeignKey(d => d.id_estacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_bitacora_reg_IT_MTO_ibfk_1");
        });

        // This question catalog is keyed by a string id rather than a generated number.
        modelBuilder.Entity<bita_cbita_preg_IT_MTO>(entity =>
        {
            entity.ToTable("bita_cbita_preg_IT_MTO");

            // Because the id index is unique, inserting a second question with an id already in
            // use fails on SaveChanges with a DbUpdateException.
            entity.HasIndex(e => e.id, "id").IsUnique();

            // The 100-character limit matches bita_resp_IT_MTO.id_pregunta_ITMTO, which references
            // these questions. Lengthening one side without the other breaks the match.
            entity.Property(e => e.id).HasMaxLength(100);
            // 450 characters in utf8mb3 can take up to 1,350 bytes of row storage.
            entity.Property(e => e.pregunta).HasMaxLength(450);
        });

        // With no ToTable call, the table is named bita_cbitacoras after the DbSet property.
        modelBuilder.Entity<bita_cbitacora>(entity =>
        {
            // clave_bita must be unique, and since the collation is case-insensitive, two values
            // differing only in letter case count as duplicates.
            entity.HasIndex(e => e.clave_bita, "clave_bita").IsUnique();

            entity.HasIndex(e => e.id, "id").IsUnique();

            // ValueGeneratedNever means EF never expects the database to produce id, so the caller
            // must set it. If id is an integer left at 0 on two inserts, the second insert
            // collides with the unique index on id.
            entity.Property(e => e.id).ValueGeneratedNever();
            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.clasificacion).HasMaxLength(100);
            entity.Property(e => e.clave_bita).HasMaxLength(50);
            entity.Property(e => e.nom_bita).HasMaxLength(250);
        });

        // There is no ToTable call, so the table name comes from the bita_cfirmaAutorizada set.
        // The constraint names below use that same name.
        modelBuilder.Entity<bita_cfirmaAutorizadum>(entity =>
        {
            entity.HasIndex(e => e.id_bitacora, "id_bitacora");

            entity.HasIndex(e => e.id_estacion, "id_estacion");

            entity.HasIndex(e => e.id, "idx_firmaAut_id");

            entity.Property(e => e.clasificacion).HasMaxLength(100);
            entity.Property(e => e.firma).HasColumnType("blob");
            entity.Property(e => e.nombre).HasMaxLength(300);

            // Neither relationship sets OnDelete, so the rule depends on whether id_bitacora and
            // id_estacion are required. If they are, deleting a bitacora or estacion cascades to
            // its authorized signatures.
            entity.HasOne(d => d.id_bitacoraNavigation).WithMany(p => p.bita_cfirmaAutorizada)
                .HasForeignKey(d => d.id_bitacora)
                .HasConstraintName("bita_cfirmaAutorizada_ibfk_2");

            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.bita_cfirmaAutorizada)
                .HasForeignKey(d => d.id_estacion)
                .HasConstraintName("bita_cfirmaAutorizada_ibfk_1");
        });

        // Each row records a set of protective-equipment flags plus free text for one maintenance
        // record, linked through id_reg_mto.
        modelBuilder.Entity<bita_cpreg_mto_preventivo>(entity =>
        {
            entity.ToTable("bita_cpreg_mto_preventivo");

            entity.HasIndex(e => e.id_reg_mto, "id_reg_mto");

            entity.HasIndex(e => e.id, "idx_preg_preven_id");

            // Each flag defaults to '0' in the database. A flag that EF leaves out of the INSERT,
            // because it is null or still at its CLR default, is stored unset.
            entity.Property(e => e.arnes).HasDefaultValueSql("'0'");
            entity.Property(e => e.biombos).HasDefaultValueSql("'0'");
            entity.Property(e => e.casco).HasDefaultValueSql("'0'");
            entity.Property(e => e.chaleco).HasDefaultValueSql("'0'");
            entity.Property(e => e.extintor).HasDefaultValueSql("'0'");
            entity.Property(e => e.guante).HasDefaultValueSql("'0'");
            entity.Property(e => e.lentes).HasDefaultValueSql("'0'");
            entity.Property(e => e.otro).HasMaxLength(255);

            // No OnDelete is given, so for a required id_reg_mto the convention cascades the
            // delete of a maintenance record to these rows.
            entity.HasOne(d => d.id_reg_mtoNavigation).WithMany(p => p.bita_cpreg_mto_preventivos)
                .HasForeignKey(d => d.id_reg_mto)
                .HasConstraintName("bita_cpreg_mto_preventivo_ibfk_1");
        });

        // Products are defined per estacion and carry a baja flag defaulting to '0'. Rows of
        // bita_recepcion_producto_detalle point at a product through id_producto.
        modelBuilder.Entity<bita_cproducto>(entity =>
        {
            entity.ToTable("bita_cproducto");

            entity.HasIndex(e => e.id_estacion, "fk_producto_estacion_idx");

            entity.HasIndex(e => e.id, "idx_cproducto_id");

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.producto).HasMaxLength(100);

            // With ClientSetNull, an estacion that still owns tracked products cannot be deleted
            // unless id_estacion is nullable.
            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.bita_cproductos)
                .HasForeignKey(d => d.id_estacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk_producto_estacion");
        });

        // The table name bita_ctecnicos comes from the DbSet property, and the constraint names
        // below carry the same name.
        modelBuilder.Entity<bita_ctecnico>(entity =>
        {
            entity.HasIndex(e => e.id_bitacora, "id_bitacora");

            entity.HasIndex(e => e.id_estacion, "id_estacion");

            entity.HasIndex(e => e.id, "idx_tecnicoResi_id");

            entity.Property(e => e.clasificacion).HasMaxLength(100);
            entity.Property(e => e.nombre).HasMaxLength(300);
            entity.Property(e => e.telefono).HasMaxLength(50);

            entity.HasOne(d => d.id_bitacoraNavigation).WithMany(p => p.bita_ctecnicos)
                .HasForeignKey(d => d.id_bitacora)
                .HasConstraintName("bita_ctecnicos_ibfk_2");

            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.bita_ctecnicos)
                .HasForeignKey(d => d.id_estacion)
                .HasConstraintName("bita_ctecnicos_ibfk_1");
        });

        // Each cleaning day row belongs to a parent through id_reg_limpieza, with the default
        // delete rule. hora_revision and the supervisado signature sit on the day row itself.
        modelBuilder.Entity<bita_dias_limpieza>(entity =>
        {
            entity.ToTable("bita_dias_limpieza");

            entity.HasIndex(e => e.id_reg_limpieza, "id_reg_limpieza");

            entity.HasIndex(e => e.id, "idx_dias_limpieza_id");

            // day_name allows at most 15 characters.
            entity.Property(e => e.day_name).HasMaxLength(15);
            entity.Property(e => e.hora_revision).HasColumnType("time");
            // The supervisado column holds binary data up to the BLOB limit, not a name.
            entity.Property(e => e.supervisado).HasColumnType("blob");

            entity.HasOne(d => d.id_reg_limpiezaNavigation).WithMany(p => p.bita_dias_limpiezas)
                .HasForeignKey(d => d.id_reg_limpieza)
                .HasConstraintName("bita_dias_limpieza_ibfk_1");
        });

        // A dispensario record carries creation, operation and modification times as timestamp
        // columns, signatures as BLOBs, and names of up to 100 characters. Its detail rows
        // reference it by id_reg_dispensario.
        modelBuilder.Entity<bita_dispensario>(entity =>
        {
            entity.ToTable("bita_dispensario");

            entity.HasIndex(e => e.id_bitacora, "id_bitacora");

            entity.HasIndex(e => e.id_estacion, "id_estacion");

            entity.HasIndex(e => e.id, "idx_dispensario_id");

            // MySQL TEXT holds up to 65,535 bytes. Under utf8mb3 that guarantees about 21,845
            // characters, since 65,535 / 3 = 21,845.
            entity.Property(e => e.descripcion_act).HasColumnType("text");
            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            entity.Property(e => e.fecha_operacion).HasColumnType("timestamp");
            entity.Property(e => e.firma_realiza).HasColumnType("blob");
            entity.Property(e => e.firma_supervisa).HasColumnType("blob");
            entity.Property(e => e.modificacion).HasColumnType("timestamp");
            entity.Property(e => e.nombre_realiza).HasMaxLength(100);
            entity.Property(e => e.nombre_supervisa).HasMaxLength(100);

            entity.HasOne(d => d.id_bitacoraNavigation).WithMany(p => p.bita_dispensarios)
                .HasForeignKey(d => d.id_bitacora)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_dispensario_ibfk_2");

            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.bita_dispensarios)
                .HasForeignKey(d => d.id_estacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_dispensario_ibfk_1");
        });

        modelBuilder.Entity<bita_dispensario_detalle>(entity =>
        {
            entity.ToTable("bita_dispensario_detalle");

            entity.HasIndex(e => e.id_reg_dispensario, "bita_dispensario_detalle_ibfk_1");

            entity.HasIndex(e => e.id, "idx_dispensario_detalle_id");

            entity.Property(e => e.hora_final).HasColumnType("time");
            entity.Property(e => e.hora_inicio).HasColumnType("time");

            // No OnDelete is given, so if id_reg_dispensario is required, deleting a dispensario
            // record cascades to its detail rows.
            entity.HasOne(d => d.id_reg_dispensarioNavigation).WithMany(p => p.bita_dispensario_detalles)
                .HasForeignKey(d => d.id_reg_dispensario)
                .HasConstraintName("bita_dispensario_detalle_ibfk_1");
        });

        // A product reception record has chofer and autoriza signatures, two seal numbers, and
        // free-text observations. It links to one bitacora and one estacion under ClientSetNull.
        modelBuilder.Entity<bita_recepcion_producto>(entity =>
        {
            entity.ToTable("bita_recepcion_producto");

            entity.HasIndex(e => e.id_bitacora, "id_bitacora");

            entity.HasIndex(e => e.id_estacion, "id_estacion");

            entity.HasIndex(e => e.id, "idx_recepcion_id");

            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            entity.Property(e => e.firma_autoriza).HasColumnType("blob");
            entity.Property(e => e.firma_chofer).HasColumnType("blob");
            entity.Property(e => e.modificacion).HasColumnType("timestamp");
            entity.Property(e => e.nombre_chofer).HasMaxLength(250);
            // The seal numbers are strings of up to 100 characters, so leading zeros and letters
            // survive as entered.
            entity.Property(e => e.num_sello_1).HasMaxLength(100);
            entity.Property(e => e.num_sello_2).HasMaxLength(100);
            entity.Property(e => e.observaciones).HasColumnType("text");

            entity.HasOne(d => d.id_bitacoraNavigation).WithMany(p => p.bita_recepcion_productos)
                .HasForeignKey(d => d.id_bitacora)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_recepcion_producto_ibfk_2");

            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.bita_recepcion_productos)
                .HasForeignKey(d => d.id_estacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_recepcion_producto_ibfk_1");
        });

        // The two foreign keys use different delete rules. Deleting a reception follows the
        // convention on id_recepcion, while deleting a product referenced by a tracked detail uses
        // ClientSetNull on id_producto.
        modelBuilder.Entity<bita_recepcion_producto_detalle>(entity =>
        {
            entity.ToTable("bita_recepcion_producto_detalle");

            entity.HasIndex(e => e.id_recepcion, "bita_recepcion_producto_detalle_ibfk_1");

            entity.HasIndex(e => e.id_producto, "id_producto");

            entity.HasIndex(e => e.id, "idx_recepcion_detalle_id");

            entity.Property(e => e.fac_rem).HasMaxLength(50);
            entity.Property(e => e.hora_fin).HasColumnType("time");
            entity.Property(e => e.hora_inicio).HasColumnType("time");
            // litros is a string column. Any ordering or comparison done in SQL is textual, so '9'
            // sorts after '10'.
            entity.Property(e => e.litros).HasMaxLength(20);

            entity.HasOne(d => d.id_productoNavigation).WithMany(p => p.bita_recepcion_producto_detalles)
                .HasForeignKey(d => d.id_producto)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_recepcion_producto_detalle_ibfk_2");

            entity.HasOne(d => d.id_recepcionNavigation).WithMany(p => p.bita_recepcion_producto_detalles)
                .HasForeignKey(d => d.id_recepcion)
                .HasConstraintName("bita_recepcion_producto_detalle_ibfk_1");
        });

        // The table name bita_reg_limpieza_varias comes from the DbSet property. The inverse
        // collections on the principals are named bita_reg_limpieza_varia.
        modelBuilder.Entity<bita_reg_limpieza_varia>(entity =>
        {
            entity.HasIndex(e => e.id_bitacora, "id_bitacora");

            entity.HasIndex(e => e.id_estacion, "id_estacion");

            entity.HasIndex(e => e.id, "idx_limpieza_id");

            entity.Property(e => e.cant_residuo).HasMaxLength(100);
            entity.Property(e => e.empresa_realiza).HasMaxLength(250);
            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            // fecha_final is also a timestamp column, so it is converted by session time zone like
            // the other dates of this record.
            entity.Property(e => e.fecha_final).HasColumnType("timestamp");
            entity.Property(e => e.fecha_operacion).HasColumnType("timestamp");
            entity.Property(e => e.firma_encargado).HasColumnType("blob");
            entity.Property(e => e.hora_revision).HasColumnType("time");
            entity.Property(e => e.modificacion).HasColumnType("timestamp");
            entity.Property(e => e.notas).HasColumnType("text");
            entity.Property(e => e.registro_no_programado).HasColumnType("text");
            entity.Property(e => e.residuo_recolectado).HasMaxLength(200);
            // supervisado_por is a BLOB column holding binary data, while empresa_realiza and
            // residuo_recolectado are plain strings.
            entity.Property(e => e.supervisado_por).HasColumnType("blob");

            entity.HasOne(d => d.id_bitacoraNavigation).WithMany(p => p.bita_reg_limpieza_varia)
                .HasForeignKey(d => d.id_bitacora)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_reg_limpieza_varias_ibfk_2");

            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.bita_reg_limpieza_varia)
                .HasForeignKey(d => d.id_estacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_reg_limpieza_varias_ibfk_1");
        });

        // Rows of bita_cpreg_mto_preventivo, bita_resul_herme, bita_resul_linea and
        // bita_resul_tanque each carry an id_reg_mto foreign key. None of those relationships sets
        // OnDelete.
        modelBuilder.Entity<bita_reg_mto>(entity =>
        {
            entity.ToTable("bita_reg_mto");

            entity.HasIndex(e => e.id_bitacora, "id_bitacora");

            entity.HasIndex(e => e.id_estacion, "id_estacion");

            entity.HasIndex(e => e.id, "idx_regmto_id");

            entity.Property(e => e.desc_actividad).HasColumnType("text");
            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            // fecha_operacion is datetime here and is stored without time-zone conversion. The
            // other date columns of this entity are timestamp columns.
            entity.Property(e => e.fecha_operacion).HasColumnType("datetime");
            entity.Property(e => e.firma_realiza).HasColumnType("blob");
            entity.Property(e => e.firma_supervisa).HasColumnType("blob");
            entity.Property(e => e.hora_final).HasColumnType("time");
            entity.Property(e => e.hora_inicio).HasColumnType("time");
            entity.Property(e => e.modificacion).HasColumnType("timestamp");
            entity.Property(e => e.nombre_realiza).HasMaxLength(200);
            entity.Property(e => e.nombre_supervisa).HasMaxLength(200);
            entity.Property(e => e.notas).HasColumnType("text");
            // supervisado_por is binary here as well, separate from the firma_supervisa BLOB and
            // the nombre_supervisa text.
            entity.Property(e => e.supervisado_por).HasColumnType("blob");

            entity.HasOne(d => d.id_bitacoraNavigation).WithMany(p => p.bita_reg_mtos)
                .HasForeignKey(d => d.id_bitacora)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_reg_mto_ibfk_2");

            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.bita_reg_mtos)
                .HasForeignKey(d => d.id_estacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_reg_mto_ibfk_1");
        });

        // Each row is one answer to a catalog question for one IT/MTO log entry. pregunta_libre
        // and observacion allow up to 300 characters each.
        modelBuilder.Entity<bita_resp_IT_MTO>(entity =>
        {
            entity.ToTable("bita_resp_IT_MTO");

            entity.HasIndex(e => e.id_bitacora_reg, "bita_resp_IT_MTO_ibfk_1");

            entity.HasIndex(e => e.id_pregunta_ITMTO, "id_pregunta_ITMTO");

            entity.HasIndex(e => e.id, "idx_resp_IT_MTO_id");

            entity.Property(e => e.id_pregunta_ITMTO).HasMaxLength(100);
            entity.Property(e => e.observacion).HasMaxLength(300);
            entity.Property(e => e.pregunta_libre).HasMaxLength(300);
            entity.Property(e => e.respuesta).HasMaxLength(100);

            // With the default rule, a required id_bitacora_reg cascades the delete of a log entry
            // to its answers.
            entity.HasOne(d => d.id_bitacora_regNavigation).WithMany(p => p.bita_resp_IT_MTOs)
                .HasForeignKey(d => d.id_bitacora_reg)
                .HasConstraintName("bita_resp_IT_MTO_ibfk_1");

            // A catalog question that still has tracked answers cannot be deleted unless
            // id_pregunta_ITMTO is nullable, because ClientSetNull nulls the answers' reference
            // instead of removing them.
            entity.HasOne(d => d.id_pregunta_ITMTONavigation).WithMany(p => p.bita_resp_IT_MTOs)
                .HasForeignKey(d => d.id_pregunta_ITMTO)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_resp_IT_MTO_ibfk_2");
        });

        // Daily cleaning answers are tied to a day row through id_dia, using the default rule, and
        // to a question through id_pregunta, using ClientSetNull.
        modelBuilder.Entity<bita_resp_lim_diario>(entity =>
        {
            entity.ToTable("bita_resp_lim_diario");

            entity.HasIndex(e => e.id_dia, "bita_resp_lim_diario_ibfk_1");

            entity.HasIndex(e => e.id_pregunta, "id_pregunta");

            entity.HasIndex(e => e.id, "idx_resp_lim_id");

            // id_pregunta is a string key of up to 50 characters.
            entity.Property(e => e.id_pregunta).HasMaxLength(50);

            entity.HasOne(d => d.id_diaNavigation).WithMany(p => p.bita_resp_lim_diarios)
                .HasForeignKey(d => d.id_dia)
                .HasConstraintName("bita_resp_lim_diario_ibfk_1");

            entity.HasOne(d => d.id_preguntaNavigation).WithMany(p => p.bita_resp_lim_diarios)
                .HasForeignKey(d => d.id_pregunta)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("bita_resp_lim_diario_ibfk_2");
        });

        // A record with a responsible signature, start and end times, and a report field, attached
        // to a maintenance record through id_reg_mto.
        modelBuilder.Entity<bita_resul_herme>(entity =>
        {
            entity.ToTable("bita_resul_herme");

            entity.HasIndex(e => e.id_reg_mto, "id_reg_mto");

            entity.HasIndex(e => e.id, "idx_resul_herme_id");

            entity.Property(e => e.acre_ema).HasMaxLength(255);
            entity.Property(e => e.empresa_realiza).HasMaxLength(255);
            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            entity.Property(e => e.fecha_operacion).HasColumnType("timestamp");
            entity.Property(e => e.firma_responsable).HasColumnType("blob");
            entity.Property(e => e.hora_final).HasColumnType("time");
            entity.Property(e => e.hora_inicio).HasColumnType("time");
            entity.Property(e => e.informe).HasMaxLength(100);
            entity.Property(e => e.tecnico_realiza).HasMaxLength(255);

            entity.HasOne(d => d.id_reg_mtoNavigation).WithMany(p => p.bita_resul_hermes)
                .HasForeignKey(d => d.id_reg_mto)
                .HasConstraintName("bita_resul_herme_ibfk_1");
        });

        // num_linea, perdida and resultado are stored as strings, so they keep whatever text was
        // entered rather than a numeric value.
        modelBuilder.Entity<bita_resul_linea>(entity =>
        {
            entity.ToTable("bita_resul_linea");

            entity.HasIndex(e => e.id_reg_mto, "id_reg_mto");

            entity.HasIndex(e => e.id, "idx_resul_linea_id");

            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            entity.Property(e => e.fecha_operacion).HasColumnType("timestamp");
            entity.Property(e => e.num_linea).HasMaxLength(100);
            entity.Property(e => e.perdida).HasMaxLength(100);
            entity.Property(e => e.producto).HasMaxLength(250);
            entity.Property(e => e.resultado).HasMaxLength(250);

            entity.HasOne(d => d.id_reg_mtoNavigation).WithMany(p => p.bita_resul_lineas)
                .HasForeignKey(d => d.id_reg_mto)
                .HasConstraintName("bita_resul_linea_ibfk_1");
        });

        // capacidad and num_tanque are strings of up to 100 characters, so they can hold units or
        // letters alongside digits.
        modelBuilder.Entity<bita_resul_tanque>(entity =>
        {
            entity.ToTable("bita_resul_tanque");

            entity.HasIndex(e => e.id_reg_mto, "id_reg_mto");

            entity.HasIndex(e => e.id, "idx_resul_tanque_id");

            entity.Property(e => e.capacidad).HasMaxLength(100);
            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            entity.Property(e => e.fecha_operacion).HasColumnType("timestamp");
            entity.Property(e => e.num_tanque).HasMaxLength(100);
            entity.Property(e => e.pared_tanque).HasMaxLength(250);
            entity.Property(e => e.producto).HasMaxLength(250);
            entity.Property(e => e.resultado).HasMaxLength(250);

            entity.HasOne(d => d.id_reg_mtoNavigation).WithMany(p => p.bita_resul_tanques)
                .HasForeignKey(d => d.id_reg_mto)
                .HasConstraintName("bita_resul_tanque_ibfk_1");
        });

        // The equipment catalog links each item to a type through id_tipo, and each type links to
        // a classification through id_clasificacion.
        modelBuilder.Entity<cequipo>(entity =>
        {
            entity.ToTable("cequipo");

            entity.HasIndex(e => e.id_tipo, "fk_cequipo_idtipo");

            entity.HasIndex(e => e.id, "idx_equipo_id");

            // This composite index serves lookups by marca alone or by marca with descripcion. It
            // does not serve lookups by descripcion alone, and it is not unique.
            entity.HasIndex(e => new { e.marca, e.descripcion }, "idx_equipo_marca");

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.capacidad).HasMaxLength(50);
            entity.Property(e => e.descripcion).HasMaxLength(150);
            entity.Property(e => e.identificador).HasMaxLength(100);
            entity.Property(e => e.marca).HasMaxLength(150);
            entity.Property(e => e.modelo).HasMaxLength(100);
            entity.Property(e => e.nserie).HasMaxLength(100);
            entity.Property(e => e.producto_manejado).HasMaxLength(150);
            entity.Property(e => e.version_interfas).HasMaxLength(50);

            // A type that still has tracked equipment cannot be deleted unless id_tipo is
            // nullable.
            entity.HasOne(d => d.id_tipoNavigation).WithMany(p => p.cequipos)
                .HasForeignKey(d => d.id_tipo)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk_cequipo_idtipo");
        });

        modelBuilder.Entity<cequipo_clasificacion>(entity =>
        {
            entity.ToTable("cequipo_clasificacion");

            // Classification ids are assigned by the caller, because EF is told the database does
            // not generate them.
            entity.Property(e => e.id).ValueGeneratedNever();
            entity.Property(e => e.descripcion).HasMaxLength(100);
        });

        modelBuilder.Entity<cequipo_tipo>(entity =>
        {
            entity.ToTable("cequipo_tipo");

            entity.HasIndex(e => e.id_clasificacion, "fk__cequipotipo_idclasificacion");

            entity.HasIndex(e => e.id, "idx_tipo_id");

            // Type ids are caller-assigned too, so creating a type requires picking an id that is
            // not already in use.
            entity.Property(e => e.id).ValueGeneratedNever();
            entity.Property(e => e.descripcion).HasMaxLength(100);

            entity.HasOne(d => d.id_clasificacionNavigation).WithMany(p => p.cequipo_tipos)
                .HasForeignKey(d => d.id_clasificacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk__cequipotipo_idclasificacion");
        });

        // certificado shares the empresa, revision and solicitud foreign key pattern of
        // acta_recepcion and contrato_servicio. It also owns the rows of cumplimiento_certificado,
        // equipo_prog_certificado, normatividad_certificado and provedores_certificado.
        modelBuilder.Entity<certificado>(entity =>
        {
            entity.ToTable("certificado");

            entity.HasIndex(e => e.id_revision, "certificado_fk_rev_idx");

            // folio_certificado is unique, and the comparison is case-insensitive. A duplicate
            // makes SaveChanges throw. MySQL unique indexes allow any number of NULL folios.
            entity.HasIndex(e => e.folio_certificado, "folio_certificado_UNIQUE").IsUnique();

            entity.HasIndex(e => e.id_empresa, "id_empresa");

            entity.HasIndex(e => e.id_solicitud, "id_solicitud");

            entity.HasIndex(e => e.id, "idx_certificado_id");

            entity.Property(e => e.cancelado).HasDefaultValueSql("'0'");
            entity.Property(e => e.fecha_modificacion).HasColumnType("datetime");
            entity.Property(e => e.fecha_ultima_verifi).HasColumnType("datetime");
            entity.Property(e => e.folio_certificado).HasMaxLength(50);
            entity.Property(e => e.info_adicional).HasColumnType("text");
            entity.Property(e => e.resultado_ultima_verifi).HasColumnType("text");
            // status is a TEXT column here, while the other documents store status as
            // varchar(150).
            entity.Property(e => e.status).HasColumnType("text");
            entity.Property(e => e.usuario_modificacion).HasMaxLength(200);

            entity.HasOne(d => d.id_empresaNavigation).WithMany(p => p.certificados)
                .HasForeignKey(d => d.id_empresa)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("certificado_ibfk_1");

            entity.HasOne(d => d.id_revisionNavigation).WithMany(p => p.certificados)
                .HasForeignKey(d => d.id_revision)
                .HasConstraintName("certificado_fk_rev");

            entity.HasOne(d => d.id_solicitudNavigation).WithMany(p => p.certificados)
                .HasForeignKey(d => d.id_solicitud)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("certificado_ibfk_2");
        });

        // Only the index on c_Estado is configured here, so the key of cestado comes from EF's
        // naming convention on the entity class.
        modelBuilder.Entity<cestado>(entity =>
        {
            entity.ToTable("cestado");

            entity.HasIndex(e => e.c_Estado, "idx_cestado_id");

            entity.Property(e => e.c_Estado).HasMaxLength(50);
            entity.Property(e => e.estado).HasMaxLength(200);
        });

        // cliente is keyed by rfc, not by id.
        modelBuilder.Entity<cliente>(entity =>
        {
            // Because rfc is the primary key, an estacion referencing a cliente does so by rfc
            // string, and changing a cliente's rfc means changing a key value.
            entity.HasKey(e => e.rfc).HasName("PRIMARY");

            entity.ToTable("cliente");

            entity.HasIndex(e => e.email, "idx_cliente_email");

            entity.HasIndex(e => e.id, "idx_cliente_id");

            // This unique index on rfc exists alongside the primary key on the same column.
            entity.HasIndex(e => e.rfc, "idx_cliente_rfc").IsUnique();

            entity.Property(e => e.rfc).HasMaxLength(20);
            entity.Property(e => e.@alias).HasMaxLength(100);
            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.c_Estado).HasMaxLength(20);
            entity.Property(e => e.calle).HasMaxLength(150);
            entity.Property(e => e.colonia).HasMaxLength(150);
            entity.Property(e => e.cp_fiscal).HasMaxLength(10);
            entity.Property(e => e.email).HasMaxLength(200);
            entity.Property(e => e.estado).HasMaxLength(100);
            // The database sets fecha_creacion_cliente to the insert time when EF leaves it out of
            // the INSERT.
            entity.Property(e => e.fecha_creacion_cliente)
                .HasDefaultValueSql("CURRENT_TIMESTAMP")
                .HasColumnType("timestamp");
            // id is not the key but is marked as generated on insert, so EF omits it from the
            // INSERT and reads back the database's value after SaveChanges.
            entity.Property(e => e.id).ValueGeneratedOnAdd();
            entity.Property(e => e.localidad).HasMaxLength(150);
            entity.Property(e => e.municipio).HasMaxLength(100);
            entity.Property(e => e.nombre_representante).HasMaxLength(100);
            entity.Property(e => e.num_ext).HasMaxLength(45);
            entity.Property(e => e.num_int).HasMaxLength(45);
            entity.Property(e => e.razon_social).HasMaxLength(300);
            entity.Property(e => e.rfc_representante).HasMaxLength(20);
            entity.Property(e => e.telefono).HasMaxLength(20);
        });

        // The table name clista_a_preguntas comes from the DbSet property. Answers in
        // lista_a_respuesta reference these rows through id_pregunta_a.
        modelBuilder.Entity<clista_a_pregunta>(entity =>
        {
            // Only the A question list enforces unique id_name. The B and C lists index their id
            // but have no unique index on id_name.
            entity.HasIndex(e => e.id_name, "id_name_UNIQUE").IsUnique();

            entity.HasIndex(e => e.id, "idx_clista_a_id");

            // Question ids are strings of at most 20 characters, the same length as id_pregunta_a,
            // id_pregunta_b and id_pregunta_c in the answer tables.
            entity.Property(e => e.id).HasMaxLength(20);
            entity.Property(e => e.id_name).HasMaxLength(45);
            entity.Property(e => e.id_view)
                .HasMaxLength(20)
                .HasDefaultValueSql("'\"\"'");
            // The database defaults isVisible to '1'. If the property is a non-nullable bool, EF
            // treats false as its CLR default and leaves the column out of the INSERT, so the
            // stored value becomes 1 whenever the new row holds false.
            entity.Property(e => e.isVisible).HasDefaultValueSql("'1'");
            entity.Property(e => e.pregunta).HasMaxLength(1000);
        });

        // This mirrors the A list apart from the unique id_name index.
        modelBuilder.Entity<clista_b_pregunta>(entity =>
        {
            entity.HasIndex(e => e.id, "idx_clista_b_id");

            entity.Property(e => e.id).HasMaxLength(20);
            entity.Property(e => e.id_name).HasMaxLength(45);
            entity.Property(e => e.id_view)
                .HasMaxLength(20)
                .HasDefaultValueSql("''");
            entity.Property(e => e.isVisible).HasDefaultValueSql("'1'");
            entity.Property(e => e.pregunta).HasMaxLength(1000);
        });

        modelBuilder.Entity<clista_c_pregunta>(entity =>
        {
            entity.HasIndex(e => e.id, "idx_clista_c_id");

            entity.Property(e => e.id).HasMaxLength(20);
            entity.Property(e => e.id_name).HasMaxLength(45);
            entity.Property(e => e.id_view)
                .HasMaxLength(20)
                .HasDefaultValueSql("''");
            entity.Property(e => e.isVisible).HasDefaultValueSql("'1'");
            entity.Property(e => e.pregunta).HasMaxLength(1000);
        });

        // Regulation texts are stored in a TEXT column with a baja flag that defaults to '0'.
        modelBuilder.Entity<cnormatividad>(entity =>
        {
            entity.ToTable("cnormatividad");

            entity.HasIndex(e => e.id, "idx_cnormatividad_id");

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.normatividad).HasColumnType("text");
        });

        // contrato_servicio follows the same foreign key shape as acta_recepcion and certificado:
        // ClientSetNull for empresa and solicitud, and the default rule for id_revision.
        modelBuilder.Entity<contrato_servicio>(entity =>
        {
            entity.ToTable("contrato_servicio");

            entity.HasIndex(e => e.id_revision, "contrato_servicio_fk_rev_idx");

            entity.HasIndex(e => e.id_empresa, "contrato_servicio_ibfk_1");

            entity.HasIndex(e => e.id_solicitud, "contrato_servicio_ibfk_2");

            entity.HasIndex(e => e.id, "idx_contrato_id");

            entity.Property(e => e.cancelado).HasDefaultValueSql("'0'");
            entity.Property(e => e.fecha_creacion).HasColumnType("datetime");
            entity.Property(e => e.fecha_ultima_modificacion).HasColumnType("timestamp");
            entity.Property(e => e.status).HasMaxLength(150);
            entity.Property(e => e.usuario_ultima_modificacion).HasMaxLength(100);

            entity.HasOne(d => d.id_empresaNavigation).WithMany(p => p.contrato_servicios)
                .HasForeignKey(d => d.id_empresa)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("contrato_servicio_ibfk_1");

            entity.HasOne(d => d.id_revisionNavigation).WithMany(p => p.contrato_servicios)
                .HasForeignKey(d => d.id_revision)
                .HasConstraintName("contrato_servicio_fk_rev");

            entity.HasOne(d => d.id_solicitudNavigation).WithMany(p => p.contrato_servicios)
                .HasForeignKey(d => d.id_solicitud)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("contrato_servicio_ibfk_2");
        });

        // The table name crequerimientos comes from the DbSet property, matching the
        // crequerimientos_ibfk_1 constraint name.
        modelBuilder.Entity<crequerimiento>(entity =>
        {
            entity.HasIndex(e => e.id_clasificacion, "id_clasificacion");

            entity.HasIndex(e => e.id, "idx_crequerimiento_id");

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.requerimiento).HasMaxLength(100);

            entity.HasOne(d => d.id_clasificacionNavigation).WithMany(p => p.crequerimientos)
                .HasForeignKey(d => d.id_clasificacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("crequerimientos_ibfk_1");
        });

        // Compliance rows use the default rule toward their certificado, so a required
        // id_certificado cascades the delete. They use ClientSetNull toward the requirement, so a
        // referenced requirement cannot be deleted while its tracked rows keep a non-nullable key.
        modelBuilder.Entity<cumplimiento_certificado>(entity =>
        {
            entity.ToTable("cumplimiento_certificado");

            entity.HasIndex(e => e.id_certificado, "cumplimiento_certificado_ibfk_1");

            entity.HasIndex(e => e.id_requerimiento, "id_requerimiento");

            entity.HasIndex(e => e.id, "idx_cumplimiento_id");

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.detalle).HasColumnType("text");
            // opinion is a short string of at most 50 characters, while detalle is TEXT.
            entity.Property(e => e.opinion).HasMaxLength(50);

            entity.HasOne(d => d.id_certificadoNavigation).WithMany(p => p.cumplimiento_certificados)
                .HasForeignKey(d => d.id_certificado)
                .HasConstraintName("cumplimiento_certificado_ibfk_1");

            entity.HasOne(d => d.id_requerimientoNavigation).WithMany(p => p.cumplimiento_certificados)
                .HasForeignKey(d => d.id_requerimiento)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("cumplimiento_certificado_ibfk_2");
        });

        // empresa is referenced with ClientSetNull by acta_recepcion, certificado,
        // contrato_servicio, listas_inspeccion, revision and solicitud_servicio. Deleting one
        // therefore requires those references to be cleared or nullable.
        modelBuilder.Entity<empresa>(entity =>
        {
            entity.ToTable("empresa");

            entity.HasIndex(e => e.id, "idx_empresa_id");

            // rfc must be unique among empresas, compared case-insensitively.
            entity.HasIndex(e => e.rfc, "rfc").IsUnique();

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.clave).HasMaxLength(250);
            entity.Property(e => e.domicilio).HasMaxLength(255);
            entity.Property(e => e.email).HasMaxLength(200);
            entity.Property(e => e.estado).HasMaxLength(100);
            entity.Property(e => e.from).HasMaxLength(250);
            entity.Property(e => e.host).HasMaxLength(250);
            entity.Property(e => e.localidad).HasMaxLength(150);
            entity.Property(e => e.municipio).HasMaxLength(100);
            entity.Property(e => e.nombre_representante).HasMaxLength(100);
            entity.Property(e => e.num_acreditacion).HasMaxLength(50);
            entity.Property(e => e.razon_social).HasMaxLength(300);
            entity.Property(e => e.rfc).HasMaxLength(20);
            entity.Property(e => e.rfc_representante).HasMaxLength(20);
        });

        // Programmed equipment lines belong to a certificado through id_certificado under the
        // default delete rule.
        modelBuilder.Entity<equipo_prog_certificado>(entity =>
        {
            entity.ToTable("equipo_prog_certificado");

            entity.HasIndex(e => e.id_certificado, "equipo_prog_certificado_ibfk_1");

            entity.HasIndex(e => e.id, "idx_equipo_prog_id");

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.descripcion_equipo).HasMaxLength(500);

            entity.HasOne(d => d.id_certificadoNavigation).WithMany(p => p.equipo_prog_certificados)
                .HasForeignKey(d => d.id_certificado)
                .HasConstraintName("equipo_prog_certificado_ibfk_1");
        });

        // Equipment detail rows belong to an estacion and a type, both with ClientSetNull. The
        // clave_sat and version_interfaz columns are sized separately from cequipo's own columns.
        modelBuilder.Entity<equipos_detalle>(entity =>
        {
            entity.ToTable("equipos_detalle");

            entity.HasIndex(e => e.id_tipo, "equipo_detalle_fk_tipo_idx");

            entity.HasIndex(e => e.id, "idx_equipodetalle_id");

            entity.HasIndex(e => e.id_estacion, "idx_equipodetalle_idestacion");

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.capacidad).HasMaxLength(50);
            entity.Property(e => e.clave_sat).HasMaxLength(50);
            entity.Property(e => e.descripcion).HasMaxLength(100);
            entity.Property(e => e.identificador).HasMaxLength(150);
            entity.Property(e => e.marca).HasMaxLength(100);
            entity.Property(e => e.modelo).HasMaxLength(100);
            entity.Property(e => e.nserie).HasMaxLength(100);
            entity.Property(e => e.producto_manejado).HasMaxLength(100);
            entity.Property(e => e.version_interfaz).HasMaxLength(50);

            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.equipos_detalles)
                .HasForeignKey(d => d.id_estacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("equipos_detalle_ibfk_1");

            entity.HasOne(d => d.id_tipoNavigation).WithMany(p => p.equipos_detalles)
                .HasForeignKey(d => d.id_tipo)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("equipo_detalle_fk_tipo");
        });

        // estacion is the parent that most bitacora records point to through id_estacion. It is
        // linked to a cliente by rfc_cliente.
        modelBuilder.Entity<estacion>(entity =>
        {
            entity.ToTable("estacion");

            entity.HasIndex(e => e.id, "idx_estacion_id");

            entity.HasIndex(e => e.rfc_cliente, "idx_estacion_rfc");

            entity.Property(e => e.calle).HasMaxLength(150);
            entity.Property(e => e.clave).HasMaxLength(255);
            entity.Property(e => e.codigo_estacion).HasMaxLength(100);
            entity.Property(e => e.codigo_interno).HasMaxLength(50);
            entity.Property(e => e.codigo_verificacion).HasMaxLength(20);
            entity.Property(e => e.colonia).HasMaxLength(150);
            entity.Property(e => e.cp).HasMaxLength(10);
            entity.Property(e => e.email).HasMaxLength(200);
            entity.Property(e => e.email_cuenta).HasMaxLength(200);
            entity.Property(e => e.email_notificacion).HasMaxLength(254);
            entity.Property(e => e.estado).HasMaxLength(100);
            entity.Property(e => e.estado_string).HasMaxLength(100);
            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            entity.Property(e => e.fecha_modificacion).HasColumnType("timestamp");
            // isActivate defaults to '0' in the database, with the same omitted-value rule as the
            // other defaults.
            entity.Property(e => e.isActivate).HasDefaultValueSql("'0'");
            entity.Property(e => e.lacre).HasMaxLength(100);
            entity.Property(e => e.localidad).HasMaxLength(150);
            entity.Property(e => e.logo).HasColumnType("blob");
            entity.Property(e => e.municipio).HasMaxLength(150);
            entity.Property(e => e.nombre_estacion).HasMaxLength(150);
            entity.Property(e => e.num_ext).HasMaxLength(45);
            entity.Property(e => e.num_int).HasMaxLength(45);
            entity.Property(e => e.persona_contacto).HasMaxLength(60);
            // rfc_cliente allows 20 characters, the same length as cliente.rfc.
            entity.Property(e => e.rfc_cliente).HasMaxLength(20);
            entity.Property(e => e.salt).HasMaxLength(255);
            entity.Property(e => e.status).HasMaxLength(45);
            entity.Property(e => e.telefono).HasMaxLength(20);
            entity.Property(e => e.tipo_instalacion).HasMaxLength(100);
            entity.Property(e => e.ultima_sesion_bitacora).HasColumnType("timestamp");
            entity.Property(e => e.usuario_modificacion).HasMaxLength(100);

            // Because the foreign key is rfc_cliente, deleting the referenced principal nulls that
            // column on tracked estaciones, or fails if it is required.
            entity.HasOne(d => d.rfc_clienteNavigation).WithMany(p => p.estacions)
                .HasForeignKey(d => d.rfc_cliente)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk_rfc_cliente");
        });

        // inspector is keyed by the credencial string, with a separate database-generated id.
        modelBuilder.Entity<inspector>(entity =>
        {
            entity.HasKey(e => e.credencial).HasName("PRIMARY");

            entity.ToTable("inspector");

            entity.HasIndex(e => e.id, "idx_inspector_id");

            entity.Property(e => e.credencial).HasMaxLength(50);
            // As with cliente, id is filled by the database on insert and read back, though
            // credencial remains the key.
            entity.Property(e => e.id).ValueGeneratedOnAdd();
            entity.Property(e => e.nombre).HasMaxLength(200);
            entity.Property(e => e.rfc).HasMaxLength(20);
        });

        // The table name lista_a_respuestas comes from the DbSet property. Each answer links to
        // one inspection list and one question.
        modelBuilder.Entity<lista_a_respuesta>(entity =>
        {
            entity.HasIndex(e => e.id_lista_inspeccion, "id_lista_inspeccion");

            entity.HasIndex(e => e.id, "idx_lista_a_id");

            entity.HasIndex(e => e.id_pregunta_a, "lista_a_respuestas_ibfk_1");

            entity.Property(e => e.descripcion).HasColumnType("text");
            entity.Property(e => e.id_pregunta_a).HasMaxLength(20);

            // With the default rule, deleting an inspection list with a required
            // id_lista_inspeccion also deletes its A answers. The B and C answers follow the same
            // pattern below.
            entity.HasOne(d => d.id_lista_inspeccionNavigation).WithMany(p => p.lista_a_respuesta)
                .HasForeignKey(d => d.id_lista_inspeccion)
                .HasConstraintName("lista_a_respuestas_ibfk_2");

            entity.HasOne(d => d.id_pregunta_aNavigation).WithMany(p => p.lista_a_respuesta)
                .HasForeignKey(d => d.id_pregunta_a)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("lista_a_respuestas_ibfk_1");
        });

        modelBuilder.Entity<lista_b_respuesta>(entity =>
        {
            entity.HasIndex(e => e.id_lista_inspeccion, "id_lista_inspeccion");

            entity.HasIndex(e => e.id_pregunta_b, "id_pregunta_b");

            entity.HasIndex(e => e.id, "idx_lista_b_id");

            entity.Property(e => e.descripcion).HasColumnType("text");
            entity.Property(e => e.documentos).HasColumnType("text");
            entity.Property(e => e.id_pregunta_b).HasMaxLength(20);

            entity.HasOne(d => d.id_lista_inspeccionNavigation).WithMany(p => p.lista_b_respuesta)
                .HasForeignKey(d => d.id_lista_inspeccion)
                .HasConstraintName("lista_b_respuestas_ibfk_2");

            entity.HasOne(d => d.id_pregunta_bNavigation).WithMany(p => p.lista_b_respuesta)
                .HasForeignKey(d => d.id_pregunta_b)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("lista_b_respuestas_ibfk_1");
        });

        modelBuilder.Entity<lista_c_respuesta>(entity =>
        {
            entity.HasIndex(e => e.id_lista_inspeccion, "id_lista_inspeccion");

            entity.HasIndex(e => e.id_pregunta_c, "id_pregunta_c");

            entity.HasIndex(e => e.id, "idx_lista_c_id");

            entity.Property(e => e.descripcion).HasColumnType("text");
            entity.Property(e => e.documentos).HasColumnType("text");
            entity.Property(e => e.id_pregunta_c).HasMaxLength(20);

            entity.HasOne(d => d.id_lista_inspeccionNavigation).WithMany(p => p.lista_c_respuesta)
                .HasForeignKey(d => d.id_lista_inspeccion)
                .HasConstraintName("lista_c_respuestas_ibfk_2");

            entity.HasOne(d => d.id_pregunta_cNavigation).WithMany(p => p.lista_c_respuesta)
                .HasForeignKey(d => d.id_pregunta_c)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("lista_c_respuestas_ibfk_1");
        });

        // An inspection list belongs to an empresa, a solicitud and a revision, and names two
        // inspectors. Its A, B and C answer rows reference it through id_lista_inspeccion.
        modelBuilder.Entity<listas_inspeccion>(entity =>
        {
            entity.ToTable("listas_inspeccion");

            entity.HasIndex(e => e.id_empresa, "id_empresa");

            entity.HasIndex(e => e.id_solicitud, "id_solicitud");

            entity.HasIndex(e => e.id, "idx_lista_id");

            entity.HasIndex(e => e.inspector_informaticos, "inspector_informaticos");

            entity.HasIndex(e => e.inspector_medicion, "inspector_medicion");

            // The index and constraint names contain a hyphen, so SQL that refers to them needs
            // backquotes.
            entity.HasIndex(e => e.id_revision, "listas_inspeccion_fk-rev_idx");

            entity.Property(e => e.cancelado).HasDefaultValueSql("'0'");
            entity.Property(e => e.fecha_creacion).HasColumnType("datetime");
            entity.Property(e => e.fecha_eval_sitio).HasColumnType("datetime");
            entity.Property(e => e.fecha_recopila).HasColumnType("datetime");
            // The value is marked as store-generated on both insert and update, with a
            // CURRENT_TIMESTAMP default. After SaveChanges EF reads the database's value back
            // instead of keeping the one held in memory.
            entity.Property(e => e.fecha_ultima_modificacion)
                .ValueGeneratedOnAddOrUpdate()
                .HasDefaultValueSql("CURRENT_TIMESTAMP")
                .HasColumnType("timestamp");
            // finalizada and cancelado both default to '0', so a new list is stored neither
            // finished nor cancelled unless set.
            entity.Property(e => e.finalizada).HasDefaultValueSql("'0'");
            entity.Property(e => e.inspector_informaticos).HasMaxLength(20);
            entity.Property(e => e.inspector_medicion).HasMaxLength(20);
            entity.Property(e => e.observaciones_generales).HasMaxLength(300);
            entity.Property(e => e.persona_atiende).HasMaxLength(150);
            entity.Property(e => e.status).HasMaxLength(150);
            entity.Property(e => e.tipo_lista).HasMaxLength(20);
            entity.Property(e => e.usuario_ultima_modificacion).HasMaxLength(100);

            entity.HasOne(d => d.id_empresaNavigation).WithMany(p => p.listas_inspeccions)
                .HasForeignKey(d => d.id_empresa)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("listas_inspeccion_ibfk_1");

            entity.HasOne(d => d.id_revisionNavigation).WithMany(p => p.listas_inspeccions)
                .HasForeignKey(d => d.id_revision)
                .HasConstraintName("listas_inspeccion_fk-rev");

            entity.HasOne(d => d.id_solicitudNavigation).WithMany(p => p.listas_inspeccions)
                .HasForeignKey(d => d.id_solicitud)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("listas_inspeccion_ibfk_2");

            // As in acta_recepcion, each inspector reference has its own inverse collection, which
            // keeps the two roles separate when navigating from the principal.
            entity.HasOne(d => d.inspector_informaticosNavigation).WithMany(p => p.listas_inspeccioninspector_informaticosNavigations)
                .HasForeignKey(d => d.inspector_informaticos)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("listas_inspeccion_ibfk_5");

            entity.HasOne(d => d.inspector_medicionNavigation).WithMany(p => p.listas_inspeccioninspector_medicionNavigations)
                .HasForeignKey(d => d.inspector_medicion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("listas_inspeccion_ibfk_4");
        });

        // Regulation rows copied per certificado are stored as TEXT and follow the certificado
        // under the default delete rule.
        modelBuilder.Entity<normatividad_certificado>(entity =>
        {
            entity.ToTable("normatividad_certificado");

            entity.HasIndex(e => e.id, "idx_normatividad_id");

            entity.HasIndex(e => e.id_certificado, "normatividad_certificado_ibfk_1");

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.normativa).HasColumnType("text");

            entity.HasOne(d => d.id_certificadoNavigation).WithMany(p => p.normatividad_certificados)
                .HasForeignKey(d => d.id_certificado)
                .HasConstraintName("normatividad_certificado_ibfk_1");
        });

        // Supplier rows per certificado carry an rfc and razon_social but have no relationship to
        // cliente or empresa.
        modelBuilder.Entity<provedores_certificado>(entity =>
        {
            entity.ToTable("provedores_certificado");

            entity.HasIndex(e => e.id, "idx_provedores_id");

            entity.HasIndex(e => e.id_certificado, "provedores_certificado_ibfk_1");

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.razon_social).HasMaxLength(300);
            entity.Property(e => e.rfc).HasMaxLength(20);

            entity.HasOne(d => d.id_certificadoNavigation).WithMany(p => p.provedores_certificados)
                .HasForeignKey(d => d.id_certificado)
                .HasConstraintName("provedores_certificado_ibfk_1");
        });

        // revision is referenced by acta_recepcion, certificado, contrato_servicio and
        // listas_inspeccion under the default rule, but by solicitud_servicio under ClientSetNull.
        modelBuilder.Entity<revision>(entity =>
        {
            entity.ToTable("revision");

            entity.HasIndex(e => e.id_empresa, "fk_revicion_id_empresa_idx");

            entity.HasIndex(e => e.id, "idx_revision_id");

            entity.Property(e => e.doc).HasMaxLength(100);
            entity.Property(e => e.fecha_creacion).HasColumnType("datetime");
            entity.Property(e => e.vigor).HasMaxLength(50);

            entity.HasOne(d => d.id_empresaNavigation).WithMany(p => p.revisions)
                .HasForeignKey(d => d.id_empresa)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk_revicion_id_empresa");
        });

        // solicitud_servicio has six foreign keys: inspector, empresa, estacion, revision, usuario
        // and vendedor.
        modelBuilder.Entity<solicitud_servicio>(entity =>
        {
            entity.ToTable("solicitud_servicio");

            entity.HasIndex(e => e.id_empresa, "fk__solicitud_id_empresa");

            entity.HasIndex(e => e.id_estacion, "fk__solicitud_id_estacion");

            entity.HasIndex(e => e.clave_inspector, "fk__solicitud_id_inspector");

            entity.HasIndex(e => e.id_revision, "fk_solicitud_id_revision_idx");

            entity.HasIndex(e => e.id_vendedor, "fk_solicitud_id_vendedor_idx");

            entity.HasIndex(e => e.id_usuario, "fk_solicitud_idusuario_idx");

            entity.HasIndex(e => e.id, "idx_solicitud_id");

            // clave_inspector is the inspector foreign key column, limited to 15 characters.
            entity.Property(e => e.clave_inspector).HasMaxLength(15);
            entity.Property(e => e.fecha_creacion).HasColumnType("timestamp");
            entity.Property(e => e.fecha_ultima_modificacion).HasColumnType("timestamp");
            entity.Property(e => e.nombre_solicitante).HasMaxLength(245);
            entity.Property(e => e.num_orden_servicio).HasMaxLength(20);
            entity.Property(e => e.usuario_ultima_modificacion).HasMaxLength(100);

            entity.HasOne(d => d.clave_inspectorNavigation).WithMany(p => p.solicitud_servicios)
                .HasForeignKey(d => d.clave_inspector)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk__solicitud_id_inspector");

            entity.HasOne(d => d.id_empresaNavigation).WithMany(p => p.solicitud_servicios)
                .HasForeignKey(d => d.id_empresa)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk__solicitud_id_empresa");

            entity.HasOne(d => d.id_estacionNavigation).WithMany(p => p.solicitud_servicios)
                .HasForeignKey(d => d.id_estacion)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk__solicitud_id_estacion");

            entity.HasOne(d => d.id_revisionNavigation).WithMany(p => p.solicitud_servicios)
                .HasForeignKey(d => d.id_revision)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk_solicitud_id_revision");

            entity.HasOne(d => d.id_usuarioNavigation).WithMany(p => p.solicitud_servicios)
                .HasForeignKey(d => d.id_usuario)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk_solicitud_id_usuario");

            // The vendedor relationship is the only one here without OnDelete, so its rule depends
            // on whether id_vendedor is nullable.
            entity.HasOne(d => d.id_vendedorNavigation).WithMany(p => p.solicitud_servicios)
                .HasForeignKey(d => d.id_vendedor)
                .HasConstraintName("fk_solicitud_id_vendedor");
        });

        // User type ids are assigned by the caller, not generated by the database.
        modelBuilder.Entity<tipo_usuario>(entity =>
        {
            entity.ToTable("tipo_usuario");

            entity.HasIndex(e => e.id, "idx_tipo_id");

            entity.Property(e => e.id).ValueGeneratedNever();
            entity.Property(e => e.tipo).HasMaxLength(50);
        });

        modelBuilder.Entity<usuario>(entity =>
        {
            entity.ToTable("usuario");

            // Each usuario references a tipo_usuario through id_tipo under ClientSetNull.
            entity.HasIndex(e => e.id_tipo, "fk_usuario_tipo_idx");

            entity.HasIndex(e => e.id, "idx_usuario_id");

            // The nombre index is not unique, so two users may share a name.
            entity.HasIndex(e => e.nombre, "idx_usuario_nombre");

            entity.Property(e => e.baja).HasDefaultValueSql("'0'");
            entity.Property(e => e.codigo).HasMaxLength(20);
            entity.Property(e => e.email).HasMaxLength(250);
            entity.Property(e => e.nom_usuario).HasMaxLength(50);
            entity.Property(e => e.nombre).HasMaxLength(200);
            entity.Property(e => e.password).HasMaxLength(300);

            entity.HasOne(d => d.id_tipoNavigation).WithMany(p => p.usuarios)
                .HasForeignKey(d => d.id_tipo)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("fk_usuario_tipo");
        });

        // vendedor configures no relationships of its own. solicitud_servicio points at it through
        // id_vendedor.
        modelBuilder.Entity<vendedor>(entity =>
        {
            entity.ToTable("vendedor");

            entity.HasIndex(e => e.id, "idx_vendedor_id");

            entity.Property(e => e.@alias).HasMaxLength(100);
            entity.Property(e => e.nombre).HasMaxLength(200);
        });
    }
}
